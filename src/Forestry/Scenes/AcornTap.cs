/*
 * Each touch on this object fires the Animator trigger named by parameter on the object named Oak,
 * which must exist when Start runs.
 */
namespace Forestry.Scenes
{
    using UnityEngine;

    public class AcornTap : MonoBehaviour
    {
        public string parameter;
        private Animator animator;
        private TouchDispatcher touch;

        private void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
        }

        private void OnTouch()
        {
            animator.SetTrigger(parameter);
        }

        private void Start()
        {
            animator = GameObject.Find("Oak").GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
        }
    }
}
