/*
 * Lets the boar shake the oak to drop acorns. A tap while the scene's hit flag is set plays Hit if
 * the boar is idle. The OakShake event from that animation shakes the oak, triggers the frog and
 * owl, and drops the next acorn, which clears hit until the piglet eats it. While hit is clear,
 * taps only play Tap from idle.
 */
namespace Forestry.Scenes
{
    using UnityEngine;

    public class BoarAcornController : MonoBehaviour
    {
        public float idle2Randome = 0.5f;
        public Animator oakAnimator;
        public ClickObject owl;
        public ClickObject frog;
        private AcornSceneController acornScene;
        private Animator animator;
        private Help help;
        private TouchDispatcher touch;
        private ObjectController objContr;

        internal void Joy()
        {
            animator.SetTrigger("Joy");
        }

        private void OnAnimationEvent(string param)
        {
            if (param == "IdleRandome")
            {
                // With the default 0.5, about half of the IdleRandome events play Idle2.
                if (Random.value < idle2Randome)
                {
                    animator.SetTrigger("Idle2");
                }
            }
            else if (param == "OakShake")
            {
                oakAnimator.SetTrigger("Shake");
                frog.Action2();
                owl.Action2();
                acornScene.FallAcorn();
            }
            else
            {
                Debug.LogWarning(param + " не поддерживается");
            }
        }

        private void OnDestroy()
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

        private void OnTouch()
        {
            if (acornScene.hit)
            {
                // Hit is triggered only from the two idle states, but any tap while hit is set
                // switches the hint to Eat.
                if (AnimationController.CurrentAnimation(animator, "Boar_idle1") || AnimationController.CurrentAnimation(animator, "Boar_Idle2"))
                {
                    animator.SetTrigger("Hit");
                }
                help.Break(string.Empty);
                help.RegisterHelp("Eat", true, false, false);
            }
            else if (AnimationController.CurrentAnimation(animator, "Boar_idle1") || AnimationController.CurrentAnimation(animator, "Boar_Idle2"))
            {
                animator.SetTrigger("Tap");
            }
        }

        private void Start()
        {
            acornScene = Object.FindObjectOfType<AcornSceneController>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            help = FindObjectOfType<Help>();
            // The Hit hint is registered once at start; later taps replace it with the Eat hint.
            help.RegisterHelp("Hit", false, false, false);
        }
    }
}
