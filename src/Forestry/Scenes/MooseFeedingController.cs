/*
 * Animates the moose and carries out feeding steps from its animation events. FeedingController
 * calls Eat once currentEat is set. Edible items trigger Eat and count toward the total, and
 * others trigger Wrong. Animation events then parent the item to eatTarget on layer s0 when eaten
 * or Back when wrong, fade it out with DeleteEat, and unlock the other food with UnlockEat.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class MooseFeedingController : MonoBehaviour
    {

        public Transform eatTarget;
        public Transform completeTarget;
        public float idle2Random = 0.15f;

        Animator animator;
        FXController fx;
        FeedingController feeding;
        TouchDispatcher touch;
        ObjectController objContr;

        void Start()
        {
            feeding = GameObject.FindObjectOfType<FeedingController>();
            fx = GameObject.FindObjectOfType<FXController>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
        }

        /// <summary>
        /// Taps count only in the plain idle or final idle state, so taps during any other
        /// animation are ignored.
        /// </summary>
        void OnTouch()
        {
            if (AnimationController.CurrentAnimation(animator, "Moose_idle01") ||
                AnimationController.CurrentAnimation(animator, "Moose_idle_final"))
            {
                animator.SetTrigger("Tap");
            }
        }

        void OnAnimationEvent(string param)
        {
            if (param == "Eat")
            {
                // Parenting to eatTarget makes the item follow that transform while the animation
                // moves it.
                FeedingController.currentEat.transform.parent = eatTarget;
                FeedingController.currentEat.GetComponent<SpriteRenderer>().sortingLayerName = "s0";
                if (fx)
                {
                    fx.CreatCompleteFx(completeTarget.position);
                }
            }
            else if (param == "Wrong")
            {
                FeedingController.currentEat.transform.parent = eatTarget;
                FeedingController.currentEat.GetComponent<SpriteRenderer>().sortingLayerName = "Back";
            }
            else if (param == "DeleteEat")
            {
                FeedingController.currentEat.AlphaOut();
            }
            else if (param == "UnlockEat")
            {
                feeding.Freed();
            }
            else if (param == "IdleRandome")
            {
                if (Random.value < idle2Random)
                {
                    animator.SetTrigger("Idle2");
                }
            }
            else
                Debug.LogWarning(param + " не поддерживается");
        }

        /// <summary>
        /// AddEat runs at drop time, before the eat animation plays, so reaching numberEat sets Joy
        /// right after the Eat trigger.
        /// </summary>
        internal void Eat()
        {
            if (FeedingController.currentEat.eatable)
            {
                animator.SetTrigger("Eat");
                feeding.AddEat();
            }
            else
            {
                animator.SetTrigger("Wrong");
            }
        }

        internal void Joy()
        {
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
        }
    }
}
