/*
 * Shows this object's renderer only while the given carrot is being dragged. It subscribes to the
 * first DragEvent found in the scene. DragStay for that carrot turns the renderer on and
 * DragStartFinish turns it off. It starts hidden, and drags of other objects are ignored.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class Ground : MonoBehaviour
	{
		public GameObject carrot;
		private DragEvent drEvent;

		void Start ()
		{
			drEvent = FindObjectOfType<DragEvent>();
			drEvent.DragStay += OnDragStay;
			drEvent.DragStartFinish += OnDragStartFinish;
			GetComponent<Renderer> ().enabled = false;
		}

		void OnDragStay (GameObject obj)
		{
			if (obj != carrot)
				return;
			GetComponent<Renderer> ().enabled = true;
		}

		void OnDragStartFinish (GameObject obj)
		{
			if (obj != carrot)
				return;
			GetComponent<Renderer> ().enabled = false;
		}

		void OnDestroy()
		{
			if (drEvent != null)
			{
				drEvent.DragStay -= OnDragStay;
				drEvent.DragStartFinish -= OnDragStartFinish;
			}
		}
	}
}
