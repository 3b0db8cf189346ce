/*
 * Raises this object's sprites above earlier drops when the shared DragEvent reports its drag
 * ended, using a static counter shared by all instances and reset on level load.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class BranchSortingEnd:MonoBehaviour
	{
		public int sortingOrderOffset;
		public static int indexOrder;
		public string layerSorting = "Default";
		
		private DragEvent drEvent;

		private void Start(){
			drEvent = FindObjectOfType<DragEvent> ();
			drEvent.DragEnd += OnDragEnd;
		}

		private void OnDragEnd (GameObject obj)
		{
			if(obj==gameObject){
				// With offset 5 and counter 2, every sprite here gets order 7, and the next drop
				// gets 8.
				Sorting(layerSorting,indexOrder+sortingOrderOffset);
				indexOrder++;
			}
		}

		public void Sorting(string layer,int index){
			SpriteRenderer[] allSpriteNode = GetComponentsInChildren<SpriteRenderer> ();
			foreach (var node in allSpriteNode) {
				node.sortingLayerName = layer;
				node.sortingOrder = index;
			}
			GetComponent<SpriteRenderer> ().sortingLayerName = layer;
			GetComponent<SpriteRenderer> ().sortingOrder = index;
		}
		

		private void OnLevelWasLoaded(){
			indexOrder = 0;
		}

		private void OnDestroy(){
			// Start may not have run, leaving this null.
			if (drEvent != null) {
				drEvent.DragEnd -= OnDragEnd;
			}
		}
	}
}
