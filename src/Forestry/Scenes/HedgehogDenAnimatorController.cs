/*
 * Drives the hedgehog in its den through touches and animation events. The first tap during the
 * second idle sends it to sleep, and a tap while it sleeps plays a sleeping reaction. Every tap
 * also plays Couch and ends the Sleep hint. The animation then raises SetNight to switch the
 * scene's sprites to night, and Bad to show the lamp hint and enable the lamp's collider.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class HedgehogDenAnimatorController : MonoBehaviour
    {
        public float Idle2Randome = 0.2f;
        public BoxCollider2D lampCollider;

        private Animator animator;

        private SpriteSwitchEvent sprSwitchEvent;
        private bool sleep;
        private Help help;
        private TouchDispatcher touch;
        private ObjectController objContr;

        void Start()
        {
            help = FindObjectOfType<Help>();
            sprSwitchEvent = FindObjectOfType<SpriteSwitchEvent>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            // The lamp cannot be tapped until the Bad event enables this collider.
            lampCollider.enabled = false;
            help.RegisterHelp("Sleep", false, false, false);
        }

        void OnTouch()
        {
            animator.SetTrigger("Couch");
            help.Break("Sleep");
            
            if (AnimationController.CurrentAnimation(animator, "Hangehog_Idle_Den_2")&& !sleep)
            {
                animator.SetTrigger("ToSleep");
                // Nothing here clears this flag, so ToSleep is sent at most once per instance.
                sleep = true;
            }

            if (AnimationController.CurrentAnimation(animator, "Hangehog_Sleep"))
            {
                animator.SetTrigger("TapSleep");
            }
        }


        void OnAnimationEvent(string param)
        {
            if (param == "IdleRandome")
            {
                // Each IdleRandome event plays Idle2 with probability Idle2Randome, 20 percent by
                // default.
                if (Random.value < Idle2Randome)
                    animator.SetTrigger("Idle2");

                return;
            }

            if (param == "SetNight")
            {
                help.Break(string.Empty);
                sprSwitchEvent.OnSwitch("night");
                return;
            }

            if (param == "Bad")
            {
                // Появление помощи кликнуть по лампе
                help.RegisterHelp("Lamp", false, false, false);
                lampCollider.enabled = true;
                return;
            }

            Debug.LogWarning(param + " не поддерживается");
        }

        void OnDestroy()
        {
            if (touch != null)
                touch.Touch -= OnTouch;
            if (objContr != null)
                objContr.AnimationEvent -= OnAnimationEvent;
        }
    }
}
