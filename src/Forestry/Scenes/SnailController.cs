/*
 * Makes a snail stop and hide when touched. The touch freezes the outer animator and sets Fear on
 * the child animator. When the child's fear animation raises FearEnd, the outer animator resumes
 * at normal speed and Fear is cleared. Only the child's ObjectController is listened to.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class SnailController : MonoBehaviour
    {
        public Animator thisChildrenAnimator;

        private Animator animator;
        private TouchDispatcher touch;

        // Use this for initialization
        void Start()
        {
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            thisChildrenAnimator.gameObject.GetComponent<ObjectController>().AnimationEvent += OnAnimationEvent;
        }

        void OnAnimationEvent(string param)
        {
            if (param == "FearEnd")
            {
                animator.speed = 1;
                thisChildrenAnimator.SetBool("Fear", false);
                return;
            }

            Debug.LogWarning(param + " не поддерживаеться");
        }

        void OnTouch()
        {
            animator.speed = 0;

            thisChildrenAnimator.SetBool("Fear", true);
        }

        void OnDestroy()
        {
            if (touch != null) touch.Touch -= OnTouch;
            // Unsubscribes from the child's controller, matching the subscription made in Start.
            if (thisChildrenAnimator != null) thisChildrenAnimator.gameObject.GetComponent<ObjectController>().AnimationEvent -= OnAnimationEvent;
        }
    }
}
