/*
 * Plays a one-shot splash when a collider enters this trigger. Further entries are ignored until
 * the animation raises "EndVsplesk", so overlapping entries do not restart the splash.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class HoneyCollision : MonoBehaviour 
	{
		private Animator animator;
		private bool collision;
		private ObjectController objContr;
		
		void Start () 
		{
			animator = GetComponent<Animator> ();
			objContr = GetComponent<ObjectController> ();
			objContr.AnimationEvent += OnAnimationEvent;
		}

		void OnAnimationEvent(string param)
		{
			if (param == "EndVsplesk")
			{
				collision = false;	
				return; 
			}
			Debug.LogWarning(param + " не поддерживается");
		}
		
		void OnTriggerEnter2D(Collider2D coll)
		{
			if (collision)
				return;
			
			animator.SetTrigger("Vsplesk");
			collision = true;
		}
	}
}
