/*
 * Moves the piglet to a fallen acorn and reports back to the acorn scene. Walk stores the acorn
 * and fires Walk plus the acorn's id, so id 2 fires Walk2. The Eat animation event destroys the
 * stored acorn, and Endwalk calls EatAcorn, which counts it and may end the scene.
 */
namespace Forestry.Scenes
{
    using UnityEngine;

    public class PigletController : MonoBehaviour
    {
        public float Idle2Random = 0.25f;
        private Animator animator;
        private GameObject acorn;
        private AcornSceneController acornScene;
        private Help help;
        private TouchDispatcher touch;
        private ObjectController objContr;

        public void Joy()
        {
            animator.SetTrigger("Joy");
        }

        private void OnAnimationEvent(string param)
        {
            if (param == "Eat")
            {
                Destroy(acorn);
            }
            else if (param == "Endwalk")
            {
                acornScene.EatAcorn();
            }
            else if (param == "IdleRandom")
            {
                // With the default 0.25, about one IdleRandom event in four plays Idle2; this
                // handler matches the exact name IdleRandom.
                if (Random.value < Idle2Random)
                {
                    animator.SetTrigger("Idle2");
                }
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
            // Taps play Tap only from the two idle states, so a tap during a walk or while eating
            // is ignored.
            if (AnimationController.CurrentAnimation(animator, "Piglet_Idle1") || AnimationController.CurrentAnimation(animator, "Piglet_Idle_2"))
            {
                animator.SetTrigger("Tap");
            }
        }

        private void Start()
        {
            help = FindObjectOfType<Help>();
            acornScene = FindObjectOfType<AcornSceneController>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
        }

        internal void Walk(int index, GameObject acornToEat)
        {
            acorn = acornToEat;
            animator.SetTrigger("Walk" + index);
            // Starting a walk clears the current hint.
            help.Break(string.Empty);
        }
    }
}
