/*
 * Handles the sleeping squirrel in the hollow. Every touch fires Sleep, also fires Tap when the
 * squirrel is already in the sleep state, and breaks the active help. The Night animation event
 * switches the scene sprites to the night set and disables the assigned collider. Start registers
 * the Light help entry.
 */
using UnityEngine;




namespace Forestry.Scenes
{
    public class SquirrelHollowController : MonoBehaviour {
        public BoxCollider2D coll;
        Animator animator;
        SpriteSwitchEvent sprSwitchEvent;
        Help help;
        TouchDispatcher touch;
        ObjectController objContr;

        void Start () {
			help = FindObjectOfType<Help>();
            sprSwitchEvent = FindObjectOfType<SpriteSwitchEvent>();
            animator = GetComponent<Animator> ();
            touch = GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;
			objContr = GetComponent<ObjectController>();
			objContr.AnimationEvent += OnAnimationEvent;
			help.RegisterHelp("Light", false, false, false);

		}

        void OnTouch() {
            animator.SetTrigger("Sleep");
            // The state is read before the Sleep trigger takes effect, so Tap fires only if the
            // squirrel was already asleep.
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.squirell_Sleep")) {
                animator.SetTrigger("Tap");
            }

			help.Break(string.Empty);
		}

		private void OnAnimationEvent(string param) {
            if (param == "Night") {
                sprSwitchEvent.OnSwitch("night");
                coll.enabled = false;
                return;
            }

            Debug.LogWarning (param + " не поддерживается"); 
        }

        void OnDestroy() {
            if (touch != null) {
				touch.Touch -= OnTouch;
			}
			if (objContr != null)
			{
                objContr.AnimationEvent -= OnAnimationEvent;
			}
		}
    }
}
