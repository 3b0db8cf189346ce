/*
 * Plays the completion effect at completeTarget's position on every DragEvent drag end,
 * subscribing in Start and unsubscribing in OnDestroy.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class BarrageController : MonoBehaviour 
	{		
		public Transform completeTarget;

		private DragEvent drEvent;
		private FXController fx;

		private void Start () 
		{
			fx = FindObjectOfType<FXController>();
			drEvent = FindObjectOfType<DragEvent>();
			drEvent.DragEnd += OnDragEnd;
		}

		private void OnDragEnd (GameObject obj) 
		{
			// Skipped when the scene has no FXController.
			if( fx )
				fx.CreatCompleteFx( completeTarget.position );
		}

		void OnDestroy ()
		{
			if( drEvent != null )
				drEvent.DragEnd -= OnDragEnd;
		}
	}
}
