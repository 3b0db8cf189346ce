/*
 * Forwards touches on this object's TouchDispatcher to the assigned bee, so a separate touch area
 * can scare or stop that bee, and unsubscribes when it is destroyed.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class BeeTouch : MonoBehaviour 
	{
		public RandomBezierController bee;
		private TouchDispatcher touch;
		
		void Start () 
		{
			touch = GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;	
		}
			
		public void OnTouch()
		{
			bee.OnTouch();
		}

		void OnDestroy()
		{
			if (touch != null)
			{
				touch.Touch -= OnTouch;
			}
		}
	}
}
