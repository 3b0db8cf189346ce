using UnityEngine;
using Forestry;

namespace Forestry.Scenes
{
	public class VederkoTouch : MonoBehaviour {

		private Animator animator;
		private TouchDispatcher touch;
		[System.NonSerialized]public bool touchEnb =true;
		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start(){

			animator=GetComponent<Animator>();

			touch=GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;

		}

		/// <summary>
		/// Ons the touch.
		/// </summary>
		private void OnTouch(){
			
			if(touchEnb==false){return;}
			if(AnimationController.CurrentAnimation(animator,"Vedro_action_st",0)){
				
				animator.SetTrigger("Spill");
				GetComponent<ObjectController>().SetAnimationEvent("VederkoTouch");
			}
			
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		private void OnDestroy(){

			if(touch!=null){
				touch.Touch -= OnTouch;
			}
		}
	}
}
