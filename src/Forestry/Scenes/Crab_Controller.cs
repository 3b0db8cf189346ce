/*
 * Runs a crab that walks a track and reacts to touches, working with its child animator and an
 * EyeCrab. A touch freezes the body and sets the child's stop flag, and the child's EndStop event
 * resumes the body at speedForward. At EndTrack the body halts and the eye switches state. After
 * timeStartTrack seconds the eye plays Action, and its EndAction event calls OverrideStartTrack to
 * restart the walk.
 */
using System.Collections;
using UnityEngine;

namespace Forestry.Scenes
{
    public class Crab_Controller : MonoBehaviour
    {

        public Animator thisChildrenAnimator;
        public EyeCrab eyeCrab;
        public float timeStartTrack = 10.0f;
        public float speedForward = -1.5f;

        private Animator animator;
        private ObjectController _thisChildren;
        private TouchDispatcher touch;
        private ObjectController objContr;

        void Start()
        {
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            _thisChildren = thisChildrenAnimator.GetComponent<ObjectController>();
            // Events from the child animator go to the same handler as the body's own events.
            _thisChildren.AnimationEvent += OnAnimationEvent;
        }

        void OnAnimationEvent(string param)
        {
            if (param == "EndStop")
            {
                animator.speed = speedForward;
                thisChildrenAnimator.SetBool("stop", false);
                thisChildrenAnimator.SetFloat("forward", 1f);
                return;
            }

            if (param == "EndTrack")
            {
                animator.speed = 0f;
                // Started by name so that OverrideStartTrack can cancel it with StopCoroutine
                // using the same name.
                StartCoroutine("StartTrackDelay");
                eyeCrab.animator.SetTrigger("State");
                thisChildrenAnimator.SetBool("End", true);
                return;
            }


            Debug.LogWarning(param + " не поддерживаеться");
        }

        public void OnTouch()
        {
            animator.speed = 0;
            thisChildrenAnimator.SetBool("stop", true);
        }


        public void OverrideStartTrack()
        {
            // Stopping the delay matters when the eye was tapped early: its Action has already
            // run, so the pending one must not fire again.
            StopCoroutine("StartTrackDelay");
            animator.speed = 1f;
            thisChildrenAnimator.SetFloat("forward", 0f);
            thisChildrenAnimator.SetBool("End", false);
        }

        IEnumerator StartTrackDelay()
        {
            yield return new WaitForSeconds(timeStartTrack);
            eyeCrab.animator.SetTrigger("Action");
        }

        void OnDestroy()
        {
            if (touch != null) touch.Touch -= OnTouch;
            if (objContr != null) objContr.AnimationEvent -= OnAnimationEvent;
            if (_thisChildren != null) _thisChildren.AnimationEvent -= OnAnimationEvent;
        }
    }
}
