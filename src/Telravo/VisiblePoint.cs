/*
 * Turns renderer visibility callbacks into OnVisible and OnUnvisible events, and also fires them
 * on disable and enable. isBecameVisible remembers the last visibility, so re-enabling reports
 * visible only if the object was last seen.
 */
using UnityEngine;

namespace Telravo
{
    [RequireComponent(typeof(MeshRenderer))]
    public class VisiblePoint : MonoBehaviour
    {
        public event Delegates.Action OnVisible;
        public event Delegates.Action OnUnvisible;

        private bool isBecameVisible = false;

        /// <summary>
        /// Disabling always reports unvisible, whatever the last visibility was.
        /// </summary>
        public void OnDisable()
        {
            if (OnUnvisible != null)
                OnUnvisible();
        }

        public void OnEnable()
        {
            if (isBecameVisible)
                if (OnVisible != null)
                    OnVisible();
        }

        public void OnBecameVisible()
        {
            isBecameVisible = true;

            if (OnVisible != null)
                OnVisible();
        }

        public void OnBecameInvisible()
        {
            isBecameVisible = false;

            if (OnUnvisible != null)
                OnUnvisible();
        }
    }
}
