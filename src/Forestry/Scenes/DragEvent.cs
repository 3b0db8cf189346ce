/*
 * Relays drag notifications. Callers use the On… methods, and each one raises its matching event
 * with the dragged object and, for over and out, the collider involved. Each method checks for
 * null first, so raising an event with no subscribers does nothing. Every subscriber gets every
 * object's drags and must filter by name or reference itself.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class DragEvent : MonoBehaviour
	{
		public delegate void Messager(GameObject obj);
	    public event Messager DragEnd;
		public event Messager DragStart;
	    public event Messager DragStay;
        public event Messager DragEndFinish;
        public event Messager DragStartFinish;
        public event Messager BreakDrag;

        /// <summary>
        /// This second signature also carries the collider that the dragged object entered or left.
        /// </summary>
        public delegate void Messager2(GameObject obj, Collider2D coll);
        public event Messager2 DragOver2;
        public event Messager2 DragOut2;

        public void OnDragOver(GameObject obj, Collider2D coll)
	    {
	        if (DragOver2 != null)
	        {
	            DragOver2(obj, coll);
	        }
	    }

	    public void OnDragOut(GameObject obj, Collider2D coll)
	    {
	        if (DragOut2 != null)
	        {
	            DragOut2(obj, coll);
	        }
	    }

        public void OnDragEnd(GameObject obj)
		{
	        if (DragEnd != null)
	        {
	            DragEnd(obj);
	        }
		}

		public void OnDragStart(GameObject obj)
		{
	        if (DragStart != null)
	        {
	            DragStart(obj);
	        }
		}

	    public void OnDragStay(GameObject obj)
	    {
	        if (DragStay != null)
	        {
	            DragStay(obj);
	        }
	    }

        public void OnDragEndFinish(GameObject obj)
        {
            if (DragEndFinish != null)
            {
                DragEndFinish(obj);
            }
        }

        public void OnBreakDrag(GameObject obj)
        {
            if (BreakDrag != null)
            {
                BreakDrag(obj);
            }
        }
        /// <summary>
        /// Raises DragStartFinish; callers must use this lowercase spelling.
        /// </summary>
        public void onDragStartFinish(GameObject obj)
        {
            if (DragStartFinish != null)
            {
                DragStartFinish(obj);
            }
        }
	}
}
