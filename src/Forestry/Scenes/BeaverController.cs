using UnityEngine;

using Forestry;

namespace Forestry.Scenes
{
	public class BeaverController : MonoBehaviour {

		private Animator animator;
		private TouchDispatcher touch;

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

			if(AnimationController.CurrentAnimation(animator,"Beaver_Den_idle",0)
				||AnimationController.CurrentAnimation(animator,"Beaver_den_idle2",0)
				){
				
				animator.SetTrigger("Tap");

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
