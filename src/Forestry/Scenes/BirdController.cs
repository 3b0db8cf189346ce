/*
 * Plays a short bird flight when the object is touched. The touch sets Fly on the separate bird
 * animator and Track on this one. The TrackEnd animation event clears both flags so the next touch
 * can start the flight again. Unhandled event names only log a warning.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BirdController : MonoBehaviour
    {
        public Animator bird;
        private Animator animator;
        private TouchDispatcher touch;
        private ObjectController objContr;

        void Start()
        {
            animator = GetComponent<Animator>();
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
        }

        void OnAnimationEvent(string param)
        {
            if (param == "TrackEnd")
            {
                animator.SetBool("Track", false);
                bird.SetBool("Fly", false);
                return;
            }

            Debug.LogWarning(param + " не обрабатывается");
        }

        internal void OnTouch()
        {
            bird.SetBool("Fly", true);
            animator.SetBool("Track", true);
        }

        void OnDestroy()
        {
            if (objContr != null) objContr.AnimationEvent -= OnAnimationEvent;
            if (touch != null) touch.Touch -= OnTouch;
        }
    }
}
