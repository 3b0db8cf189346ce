/*
 * Controls the crab's eye. The crab sets its State and Action triggers, and a touch during the
 * Eye_crab_state animation plays Action early. The EndAction animation event calls the crab back
 * to restart its track.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class EyeCrab : MonoBehaviour
    {
        public Crab_Controller crab;
        /// <summary>
        /// Not serialized. It is filled in Start and read by Crab_Controller, so the crab should
        /// use it only after this Start has run.
        /// </summary>
        [System.NonSerialized]
        public Animator animator;
        private TouchDispatcher touch;
        private ObjectController objContr;

        // Use this for initialization
        void Start()
        {
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
        }

        void OnAnimationEvent(string param)
        {
            if (param == "EndAction")
            {
                crab.OverrideStartTrack();
                return;
            }

            Debug.LogWarning(param + " не поддерживаеться");
        }

        void OnTouch()
        {
            if (AnimationController.CurrentAnimation(animator, "Eye_crab_state"))
                animator.SetTrigger("Action");
        }

        void OnDestroy()
        {
            if (touch != null) touch.Touch -= OnTouch;
            if (objContr != null) objContr.AnimationEvent -= OnAnimationEvent;
        }
    }
}
