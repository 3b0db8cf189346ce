/*
 * Runs a branch that opens on touch to reveal whether it holds a berry. On the first opening, the
 * OpenEnd event hands the berry a Close callback, swaps the help hint from Find to Move, and
 * broadcasts Success. Once the berry has been dragged away, Close sets CloseBool and clears
 * berryE, so later openings broadcast Empty. The collider is off from the touch until the CloseEnd
 * event, which blocks taps mid-animation.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class BranchBerryController : MonoBehaviour
    {	
        public BerryController berry;
        public GameObject berryThis;

        bool berryE = true;
        Animator animator;
        Help help;
        EmotionsEvent emotions;
        TouchDispatcher touch;
        ObjectController objContr;

        void Start()
        {
            emotions = GameObject.FindObjectOfType<EmotionsEvent>();
            help = GameObject.FindObjectOfType<Help>();
            animator = GetComponent<Animator>();
            touch = GetComponent<TouchDispatcher>();
            touch.Touch += OnTouch;
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
        }

        void OnAnimationEvent(string param)
        {
            if (param == "CloseEnd")
            {
                GetComponent<Collider2D>().enabled = true;
            }
            else if (param == "OpenEnd")
            {
                // The berry drawn on the branch is hidden on every opening. The separate draggable
                // berry is made visible by EnableCollider instead.
                berryThis.gameObject.GetComponent<Renderer>().enabled = false;
                if (berryE)
                {
                    berry.EnableCollider(Close);
                    help.Break("Find");
                    help.RegisterHelp("Move", true, false, false);
                }
                emotions.OnEmotions(berryE ? "Success" : "Empty");
            }
            else
                Debug.LogWarning(param + " не поддерживаеться");
        }

        void OnTouch()
        {
            animator.SetTrigger("Open");
            GetComponent<Collider2D>().enabled = false;
        }

        void Close()
        {
            animator.SetBool("CloseBool", true);
            berryE = false;
        }

        void OnDestroy()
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
    }
}
