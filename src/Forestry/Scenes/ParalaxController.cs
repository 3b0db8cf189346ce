/*
 * Makes a parallax layer. Each frame the object sits at its starting position shifted along x by
 * the target's x times death, so with death 0.5 a target at x 4 shifts it by 2.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class ParalaxController : MonoBehaviour
    {
        public Transform target;
        public float death;

        private Transform this_transform;
        private Vector3 start_this_position;

        void Awake()
        {
            if (!target) Debug.LogError("Target должен быть определен в ParalaxController");
            this_transform = transform;
            start_this_position = this_transform.position;
        }

        void Update()
        {
            this_transform.position = start_this_position + new Vector3(target.position.x * death, 0, 0);
        }
    }
}
