/*
 * Animates the bear in the fruit scene from its own animation events and from shared emotion
 * broadcasts. Until the StartEnd event arrives, taps are ignored and emotions are not listened to.
 * StartEnd subscribes to emotions, allows taps and enables the basket touch collider. StartJoy
 * stops emotion reactions for good and plays Joy.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BearFruitController : MonoBehaviour
    {
        public AnimationP animP;
        public GameObject basketPart, basketTouch;

        Animator animator;
        bool animatonStartFinish, end;
        EmotionsEvent emotions;
        TouchDispatcher touch;
        ObjectController objContr;

        void Start()
        {
            emotions = GameObject.FindObjectOfType<EmotionsEvent>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
        }

        /// <summary>
        /// For IdleRandome, one roll is made against idle2Random + idle3Random, which is 0.66 with
        /// the defaults. On a hit, a coin flip picks Idle2 or Idle3, and Idle3 is skipped once end
        /// is set.
        /// </summary>
        void OnAnimationEvent(string param)
        {
            if (param == "BasketSorting")
            {
                basketPart.GetComponent<SpriteRenderer>().sortingLayerName = "OnS";
            }
            else if (param == "StartEnd")
            {
                emotions.Emotions += OnEmotions;
                animatonStartFinish = true;
                basketTouch.GetComponent<Collider2D>().enabled = true;
            }
            else if (param == "IdleRandome")
            {
                if (Random.value < animP.idle2Random + animP.idle3Random)
                {
                    if (Random.value > 0.5)
                        animator.SetTrigger("Idle2");
                    else if(!end)
                        animator.SetTrigger("Idle3");
                }
            }
            else
                Debug.LogWarning(param + " не поддерживаеться");
        }

        /// <summary>
        /// The emotion name is used directly as a trigger name. It is ignored while layer 0 is
        /// already in the Success or Empty state.
        /// </summary>
        void OnEmotions(string type)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Success")
                || animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Empty"))
                return;
            animator.SetTrigger(type);
        }

        void OnTouch()
        {
            if (animatonStartFinish)
                animator.SetTrigger("Tap");
        }

        public void StartJoy()
        {
            end = true;
            emotions.Emotions -= OnEmotions;
            animator.SetTrigger("Joy");
        }

        void OnDestroy()
        {
            if (emotions != null)
            {
                emotions.Emotions -= OnEmotions;
            }
            if (touch != null)
            {
                touch.Touch -= OnTouch;
            }
            if (objContr != null)
            {
                objContr.AnimationEvent -= OnAnimationEvent;
            }
        }

        /// <summary>
        /// Serialized so the two idle chances can be set in the inspector. Their sum is the chance
        /// per IdleRandome event that any extra idle plays.
        /// </summary>
        [System.Serializable]
        public class AnimationP
        {
            public float idle2Random = 0.33f;
            public float idle3Random = 0.33f;
        }
    }
}
