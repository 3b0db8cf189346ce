/*
 * Shifts this object horizontally by target's x times death and keeps its starting y and z;
 * Camera.main is used when no target is set. Example: death 0.5 and the camera at x 10 put the
 * object 5 units right of its start.
 */
using UnityEngine;

namespace Telravo
{

    public class ParalaxController : MonoBehaviour
    {

        public Transform target;
        public float death;

        Transform tr;
        Vector3 startThisPosition;

        public void Start()
        {

            if (!target)
            {
                target = Camera.main.transform;
            }

            tr = transform;
            startThisPosition = tr.position;
        }

        public void Update()
        {
            tr.position = startThisPosition + new Vector3(target.position.x * death, 0f);
        }

    }
}
