/*
 * Makes the hedgehog react to the caterpillar being dragged. If its color matches
 * NightForestController.currentColor, the hedgehog plays Correct and enables the dam collider;
 * otherwise it shows Wrong and disables that collider. Outside autoplay, Update polls the shared
 * currentDragCat every frame to steer the animator between idle, wrong and end states. OnDragStay
 * reacts to each drag event. Animation events enable the dam collider or choose the second idle at
 * random, and touches fire Tap.
 */
using UnityEngine;


namespace Forestry.Scenes
{
    public class HedgehogNForestController : MonoBehaviour {


        /// <summary>
        /// Probability from 0 to 1 that an IdleRandome event switches to Idle2; 0.2 means about one
        /// event in five.
        /// </summary>
        public float idle2Random = 0.2f;
        DragEvent drEvent;
        Animator animator;
        public GameObject damCollider;
        TouchDispatcher touch;
        ObjectController objContr;


		void Start () {
            drEvent = FindObjectOfType<DragEvent>();
            animator = GetComponent<Animator>();
            drEvent.DragStay += OnDragStay;
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
        }


		// Update is called once per frame
		void Update () {
            
            if (GlobalSettings.autoplay) {
                return;
            }

			// When nothing is held, leave the wrong idle by firing End.
			if (CaterllarDrag.currentDragCat == null) {
				if (animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Wrong_Idle_1"))
				{
					animator.SetTrigger("End");
				}
				return;
			}

			// For the right color, fire End unless the hedgehog is already idling.
			if (CaterllarDrag.currentDragCat.color == NightForestController.currentColor)
			{
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Idle_1") &&
				    !animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Idle_2"))
				{
					animator.SetTrigger("End");
				}
			} else {
				// For a wrong color, clear any pending End unless idling. Then fire Wrong from
				// either idle or from the end of an earlier wrong reaction.
				if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Idle_1") &&
				    !animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Idle_2")) {
					animator.ResetTrigger("End");
				}
				if (animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Idle_1") ||
				    animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Idle_2") ||
				    animator.GetCurrentAnimatorStateInfo(0).IsName("Hedgehog_Wrong_End")) {
					animator.SetTrigger("Wrong");
				}
			}
        }


		private void OnAnimationEvent(string param) {
            if (param == "EnableDamCollider") {
                damCollider.GetComponent<Collider2D>().enabled = true;
                return;
            }

			if (param == "IdleRandome")
			{
                if (Random.value < idle2Random)
				{
					animator.SetTrigger("Idle2");
				}
				return;
			}

			Debug.LogWarning(param + " не поддерживается");
		}


        void OnDragStay(GameObject obj) {
            // The color is read directly, so every dragged object is expected to carry
            // CaterllarDrag.
            string color = obj.GetComponent<CaterllarDrag>().color;
            if(color == NightForestController.currentColor) {
                if (AnimationController.CurrentAnimation(animator, "Hedgehog_Idle_1", 0) ||
                   AnimationController.CurrentAnimation(animator, "Hedgehog_Idle_2", 0)) {
                    animator.SetTrigger("Correct");
                    damCollider.GetComponent<Collider2D>().enabled = true;
                }
            }else {
                // For a wrong color the dam collider is disabled whatever the animation state. For
                // the right color it is enabled only from idle.
                damCollider.GetComponent<Collider2D>().enabled = false;
                if (AnimationController.CurrentAnimation(animator, "Hedgehog_Idle_1", 0) ||
                    AnimationController.CurrentAnimation(animator, "Hedgehog_Idle_2", 0)) {
                    if (!GlobalSettings.autoplay) {
                        animator.SetTrigger("Wrong");
                    }
                }
            }

        }

        void OnTouch () {
            animator.SetTrigger("Tap");
        }

        internal void Joy () {
            animator.SetTrigger("Joy");
        }

        void OnDestroy() {
            if (drEvent != null) {
                drEvent.DragStay -= OnDragStay;
            }
            if (touch != null) {
                touch.Touch -= OnTouch;
            }
            if (objContr != null) {
                objContr.AnimationEvent -= OnAnimationEvent;
            }
        }
	}
}
