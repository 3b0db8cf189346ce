/*
 * Keeps a berry hidden and untouchable until EnableCollider shows it, enables its BranchDrag and
 * stores a callback. When a drag ends on an object with this berry's name, it unsubscribes and
 * calls that callback once.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BerryController : MonoBehaviour
    {
        public delegate void Messager();
        private Messager messager;

        public static int sortingOrder = 0;
		
        bool fall;
        DragEvent drEvent;
		
        void Start()
        {
            drEvent = GameObject.FindObjectOfType<DragEvent>();
            gameObject.GetComponent<Renderer>().enabled = false;
            GetComponent<Collider2D>().enabled = false;
            drEvent.DragEnd += OnDragEnd;
        }

        /// <summary>
        /// Matching is by name, not by reference, so any dragged object sharing this name also
        /// triggers the callback.
        /// </summary>
        void OnDragEnd(GameObject obj)
        {
            if (obj.name == name)
            {
                drEvent.DragEnd -= OnDragEnd;
                messager();
            }
        }

        public void EnableCollider(Messager m)
        {
            GetComponent<Collider2D>().enabled = true;
            gameObject.GetComponent<Renderer>().enabled = true;
            messager = m;
            GetComponent<BranchDrag>().enabled = true;
        }

        void OnDestroy()
        {
            if (drEvent != null)
            {
                drEvent.DragEnd -= OnDragEnd;
            }
        }
    }
}
