/*
 * Drives the bear in the river fishing scene from touches and from named animation events sent by
 * its ObjectController. Before the river ends, a touch starts the catching action unless the bear
 * is tired. After StartRiver sets end, touches play a tap reaction instead. Quick repeated
 * actions, counted between ActionEnd and the next ActionStart, trigger a fatigue state that the
 * FatigueEnd event clears. A fish that reaches the hoop hands itself over through Action2Start,
 * and the later FishPut event tells that fish to play its put animation.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BeerControllerRiver : MonoBehaviour
    {
        public int ActionAnimationLimit = 5;
        public float ActionTimeLimit = 1.5f;
        public Collider2D hoopCollider;

        private Animator animator;
        private int idleCount;
        private float timeAfterAction;
        private int actionAnimationCount;

        /// <summary>
        /// Set by Action2Start; the FishPut event relies on it having been set first.
        /// </summary>
        private FishController collFish;

        private bool fatigue;
        private Help help;
        private StartRiver river;
        private TouchDispatcher touch;
        private ObjectController objContr;

        void Start()
        {
            river = FindObjectOfType<StartRiver>();
            help = FindObjectOfType<Help>();
            animator = gameObject.GetComponent<Animator>();
            timeAfterAction = Time.realtimeSinceStartup;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            help.RegisterHelp("Fishing", false, false, false);
        }

        void OnAnimationEvent(string param)
        {
            if (param == "FishPut")
            {
                collFish.SetPut();
                return;
            }

            if (param == "IdleRandome")
            {
                idleCount++;
                // Every fourth IdleRandome event picks an extra idle. The second draw is a fresh
                // random value, so Idle2 gets about a third of the picks and Idle3 and Idle4 split
                // the rest evenly.
                if (idleCount == 4)
                {
                    if (Random.value < 0.33f)
                        animator.SetTrigger("Idle2");
                    else if (Random.value > 0.5f)
                        animator.SetTrigger("Idle3");
                    else
                        animator.SetTrigger("Idle4");

                    idleCount = 0;
                }
                return;
            }

            if (param == "ActionStart")
            {
                // An action counts as quick when it starts within ActionTimeLimit seconds of the
                // last ActionEnd. With the defaults of 5 and 1.5, the sixth quick start in a row
                // triggers Fatigue, and any slow start resets the count.
                if (Time.realtimeSinceStartup - timeAfterAction < ActionTimeLimit)
                {
                    actionAnimationCount++;

                    if (actionAnimationCount > ActionAnimationLimit)
                    {
                        animator.SetTrigger("Fatigue");
                        fatigue = true;
                    }
                }
                else
                    actionAnimationCount = 0;

                return;
            }

            if (param == "ActionEnd")
            {
                timeAfterAction = Time.realtimeSinceStartup;
                return;
            }

            if (param == "FatigueEnd")
            {
                fatigue = false;
                return;
            }
            Debug.LogWarning(param + " не обрабатывается");
        }

        void OnTouch()
        {
            if (river.end)
            {
                // Avoids restarting the tap while the joy or tap animation is already playing.
                if (!AnimationController.CurrentAnimation(animator, "bear_joy") && !AnimationController.CurrentAnimation(animator, "bear_tap"))
                    animator.SetTrigger("Tap");
            }
            else
            {
                if (fatigue)
                    return;

                animator.SetTrigger("Action1");
                idleCount = 0;
                help.Break(string.Empty);
            }
        }

        public void Action2Start(FishController fish)
        {
            collFish = fish;
            animator.SetTrigger("Action2");
        }

        public void HeadAdditivAnimation()
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.bear_idle1"))
                animator.SetTrigger("Head");
        }

        public void PlayJoy()
        {
            animator.SetTrigger("Joy");
        }

        void OnDestroy()
        {
            if (objContr != null) objContr.AnimationEvent -= OnAnimationEvent;
            if (touch != null) touch.Touch -= OnTouch;
        }

    }
}
