/*
 * Lets the player feed roots to the boar. Each root's TouchDispatcher reports a tap to
 * OnTouchTargetRoot. While the boar idles, that method remembers the root, draws it on the Animals
 * sorting layer and starts the matching walk. The DeleteRoot animation event then puts the root
 * back on Back2, hides it and tells RootBoarController to count it.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BoarRootController : MonoBehaviour
    {
        public float idle2Random = 0.2f;
        public GameObject[] roots;

        private Animator animator;
        private Transform currentRoot;

        private Help help;

        private RootBoarController boar;
        private TouchDispatcher touch;
        private ObjectController objContr;

        void Start()
        {
            boar = FindObjectOfType<RootBoarController>();
            help = FindObjectOfType<Help>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
            foreach (var t in roots)
                t.GetComponent<TouchDispatcher>().TouchTarget += OnTouchTargetRoot;

            help.RegisterHelp("Eat", false, false, false);
        }

        void OnTouch()
        {
            // Taps on the boar itself only get a reaction while it is idling.
            if (AnimationController.CurrentAnimation(animator, "Boar_idle1") ||
                AnimationController.CurrentAnimation(animator, "Boar_Idle2"))
            {
                if (!AnimationController.CurrentAnimation(animator, "Boar_Joy"))
                    animator.SetTrigger("Tap");
            }
        }


        void OnTouchTargetRoot(Transform obj)
        {
            if (AnimationController.CurrentAnimation(animator, "Boar_idle1") ||
                AnimationController.CurrentAnimation(animator, "Boar_Idle2"))
            {
                currentRoot = obj;
                currentRoot.gameObject.GetComponent<Sorting>().SortingOverride("Animals", true);
                // The trigger name uses the root's name from its fifth character on: a root named
                // Root2 gives Walk2, so root names and animator triggers must match.
                animator.SetTrigger("Walk" + obj.name.Substring(4));

                help.Break(string.Empty);
            }
        }

        void OnAnimationEvent(string param)
        {
            if (param == "IdleRandome")
            {
                // Each IdleRandome event plays Idle2 with probability idle2Random, 20 percent by
                // default.
                if (Random.value < idle2Random)
                    animator.SetTrigger("Idle2");

                return;
            }
            if (param == "DeleteRoot")
            {
                // Uses the root chosen by the last walk, so a walk must have started before this
                // event arrives.
                currentRoot.gameObject.GetComponent<Sorting>().SortingOverride("Back2", true);
                currentRoot.GetComponent<Root>().HideRoot();
                boar.AddRoot();
                return;
            }

            Debug.LogWarning(param + " не поддерживается");
        }

        public void Joy()
        {
            animator.SetTrigger("Joy");
        }

        void OnDestroy()
        {
            if (touch != null) touch.Touch -= OnTouch;
            if (objContr != null) objContr.AnimationEvent -= OnAnimationEvent;
        }
    }
}
