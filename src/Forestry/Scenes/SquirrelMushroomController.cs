/*
 * Drives the squirrel in the mushroom scene. Touches from an idle state alternate the Left and
 * Right triggers and hide help. Animation events choose a random second idle, shake the branch,
 * show help, or, on StartEnd, start listening for emotion events. An emotion is played as a
 * trigger named by its type, unless a success, empty or move animation is already running. Joy
 * stops that listening and plays the final joy animation.
 */
using UnityEngine;




namespace Forestry.Scenes
{
    public class SquirrelMushroomController : MonoBehaviour {

        Animator animator;
		bool direction;
		Help help;
		public BranchUnderShake branch;
        EmotionsEvent emotions;
        TouchDispatcher touch;
        ObjectController objContr;
        /// <summary>
        /// Шанс на рандомную анимацию
        /// </summary>
        public float idle2Random = 0.2f;

        // Use this for initialization
        void Start () {
            emotions = FindObjectOfType<EmotionsEvent>();
			help = FindObjectOfType<Help>();
			animator = GetComponent<Animator>();
			touch = GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;
			objContr = GetComponent<ObjectController>();
			objContr.AnimationEvent += OnAnimationEvent;
		}

		private void OnTouch()
		{
			if (AnimationController.CurrentAnimation(animator, "Squirrel_Idle1_R", 0) || AnimationController.CurrentAnimation(animator, "Squirrel_Idle1_L", 0)) {
                help.Hide();
				// direction starts false, so the first tap goes Left and the next goes Right. The
				// opposite trigger is reset so that a queued one cannot fire afterwards.
				if (!direction)
				{
					animator.SetTrigger("Left");
					animator.ResetTrigger("Right");
				}
				else
				{
					animator.SetTrigger("Right");
					animator.ResetTrigger("Left");
				}

				direction = !direction;
			}
		}

		private void OnAnimationEvent(string param) {
			if (param == "IdleRandome")
			{
                if (Random.value < idle2Random)
				{
                    animator.SetTrigger("Idle2");
				}
                return;
			}
            
			if (param == "StartEnd") {
				// Emotions are ignored until the start animation has finished.
				emotions.Emotions += OnEmotions;
                return;
			}

			if (param == "Shake")
			{
				branch.Shake();
                return;
			}

            if (param == "OpenHelp") {
				help.Show();
				return;
            }

			Debug.LogWarning(param + " не поддерживается");
		}

		private void OnEmotions(string type) {
            if (AnimationController.CurrentAnimation(animator, "squirrel_success", 0) ||
                AnimationController.CurrentAnimation(animator, "squirrel_empty", 0) ||
                AnimationController.CurrentAnimation(animator, "squirrel_success 0", 0) ||
                AnimationController.CurrentAnimation(animator, "squirrel_empty 0", 0) ||
                AnimationController.CurrentAnimation(animator, "Squirrel_Move_Right", 0) ||
                AnimationController.CurrentAnimation(animator, "Squirrel_Move_Left", 0)
               ) {
                return;
            }

			// The type string is used as a trigger name, such as Success or Empty sent by the
			// bush.
			animator.SetTrigger(type);
		}

        internal void Joy()
        {
            emotions.Emotions -= OnEmotions;
			animator.SetTrigger("Joy");
		}

        void OnDestroy()
        {
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
            if (objContr != null)
            {
                objContr.AnimationEvent -= OnAnimationEvent;
            }
            if (emotions != null)
            {
                emotions.Emotions -= OnEmotions;
            }
        }
	}
}
