/*
 * Drives the bear-in-den scene. Touching the bear or the lamp tap object fires the bear's Action
 * trigger and wakes it if it is sleeping. The first such touch rewires the lamp tap so later lamp
 * taps play the Lamp animation instead. A birdwatch click replays the sleep tap after a
 * configurable delay, but only once the lamp has been touched. A SetNight animation event switches
 * sprites to night, Start registers the Lamp help hint, and every touch cancels the running hint.
 */
using UnityEngine;
using System.Collections;

namespace Forestry.Scenes
{
    public class BearDenController : MonoBehaviour
    {		
        public Transform completeTarget;
        public GameObject lampTap, birdwatch;
        public float delayBirdwatch = 1;

        SpriteSwitchEvent sprSwitchEvent;
        Animator animator;
        bool lampTouch;
        Help help;
        TouchDispatcher touch;
        ObjectController objContr;
		
        void Start()
        {
            help = GameObject.FindObjectOfType<Help>();
            sprSwitchEvent = GameObject.FindObjectOfType<SpriteSwitchEvent>();
            animator = GetComponent<Animator>();
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            lampTap.GetComponent<TouchDispatcher>().Touch += OnTouch;
            help.RegisterHelp("Lamp");
            birdwatch.GetComponent<ClickObject>().Action += OnActionBirdwatch;
        }

        void OnActionBirdwatch()
        {
            StartCoroutine(DelayBirdwatch());
        }

        /// <summary>
        /// Waits delayBirdwatch seconds, then triggers SleepTap only if the lamp has already been
        /// touched and the bear is in either sleep state. Otherwise the click has no effect.
        /// </summary>
        IEnumerator DelayBirdwatch()
        {		
            yield return new WaitForSeconds(delayBirdwatch);

            if (lampTouch)
            {
                if (AnimationController.CurrentAnimation(animator, "bear_sleep")
                    || AnimationController.CurrentAnimation(animator, "Bear_sleep_tap"))
                {
                    animator.SetTrigger("SleepTap");
                }
            }
        }

        void OnAnimationEvent(string param)
        {
            if (param == "SetNight")
                sprSwitchEvent.OnSwitch("night");
            else
                Debug.LogWarning(param + " не поддерживается");
        }

        /// <summary>
        /// Handles taps on the bear and, until the first touch, on the lamp tap. On the first call
        /// lampTouch is false, so the lamp handler is swapped from OnTouch to OnLampTouch and the
        /// flag is set. Later calls return early, so the swap happens once.
        /// </summary>
        void OnTouch()
        {
            animator.SetTrigger("Action");
            help.Break(string.Empty);
            if (AnimationController.CurrentAnimation(animator, "bear_sleep"))
            {
                animator.SetTrigger("SleepTap");
            }
            if (lampTouch)
                return;
            lampTap.GetComponent<TouchDispatcher>().Touch -= OnTouch;
            lampTap.GetComponent<TouchDispatcher>().Touch += OnLampTouch;
            lampTouch = true;
        }

        /// <summary>
        /// Checking layer 1 keeps the Lamp trigger from being queued again while lamp_tap is
        /// playing.
        /// </summary>
        void OnLampTouch()
        {
            if(!animator.GetCurrentAnimatorStateInfo(1).IsName("Lamp.lamp_tap"))
                animator.SetTrigger("Lamp");
        }

        void OnDestroy()
        {
            if (objContr != null)
            {
                objContr.AnimationEvent -= OnAnimationEvent;
            }
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
            // Both handlers are removed because which one is attached depends on whether the lamp
            // was ever touched.
            if(lampTap != null)
            {
                lampTap.GetComponent<TouchDispatcher>().Touch -= OnLampTouch;
                lampTap.GetComponent<TouchDispatcher>().Touch -= OnTouch;
            }
            if (birdwatch != null)
            {
                birdwatch.GetComponent<ClickObject>().Action -= OnActionBirdwatch;
            }
        }
    }
}
