/*
 * Drives one falling acorn, which stays hidden and untouchable until Fall plays its fall animation
 * and hides the matching acorn still drawn on the oak. The EndFall animation event then enables
 * its collider. A touch sends the piglet walking to this acorn's id and unsubscribes, so each
 * acorn can start only one walk.
 */
namespace Forestry.Scenes
{
    using UnityEngine;

    public class AcornController : MonoBehaviour
    {
        public Animator animator;
        public GameObject oakAcorn;
        public int id;
        private ObjectController objContr;
        private PigletController piglet;
        private TouchDispatcher touch;

        internal void Fall()
        {
            animator.SetTrigger("Fall");
            if (oakAcorn != null)
            {
                oakAcorn.GetComponent<Renderer>().enabled = false;
            }
        }

        private void OnAnimationEvent(string param)
        {
            if (param == "EndFall")
            {
                GetComponent<Collider2D>().enabled = true;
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
            piglet.Walk(id, base.gameObject);
            touch.Touch -= OnTouch;
        }

        private void Start()
        {
            GetComponent<Collider2D>().enabled = false;
            GetComponent<Renderer>().enabled = false;
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            // The ObjectController that raises animation events may sit on this object or on the
            // animator's object, so both are tried.
            if (objContr == null)
            {
                objContr = animator.gameObject.GetComponent<ObjectController>();
            }
            objContr.AnimationEvent += OnAnimationEvent;
            piglet = GameObject.Find("Piglet").GetComponent<PigletController>();
        }
    }
}
