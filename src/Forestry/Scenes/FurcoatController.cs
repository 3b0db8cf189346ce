/*
 * Reacts to fur drags through the DragEvent on this same object. ReactionBool is set true on
 * DragStay and false on drag start and drag end, and a dropped object fades out over 0.2 s. Each
 * finished drop plays Correct2, except the seventh, which plays Joy. Start also shows the drag
 * helpers and registers the fur hint.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class FurcoatController : MonoBehaviour
    {
        public GameObject dragHelpers;

        DragEvent drEvent;
        Help help;
        int numDrag;

        void Start()
        {
            drEvent = GetComponent<DragEvent>();
            drEvent.DragEnd += OnDragEnd;
            drEvent.DragStay += OnDragStay;
            drEvent.DragStart += OnDragStart;
            drEvent.DragEndFinish += OnDragEndFinish;

            dragHelpers.SetActive(true);
            help = GameObject.FindObjectOfType<Help>();
            help.RegisterHelp("fur");
        }

        void OnDragEndFinish(GameObject obj)
        {
            numDrag++;
            Debug.Log(numDrag);
            // Joy fires only on exactly the seventh finished drop; any later drops fall back to
            // Correct2.
            if (numDrag == 7)
                ObjectController.CallSetAnimatiorTriger("Joy");
            else
                ObjectController.CallSetAnimatiorTriger("Correct2");
        }

        void OnDragStart(GameObject obj)
        {
            ObjectController.CallSetAnimationBool("ReactionBool", false);
        }

        void OnDragStay(GameObject obj)
        {
            ObjectController.CallSetAnimationBool("ReactionBool", true);
        }

        void OnDragEnd(GameObject obj)
        {
            ObjectController.CallSetAnimationBool("ReactionBool", false);
            // iTween fades the object's alpha to 0 in 0.2 s. The object stays active, only
            // invisible.
            iTween.ColorTo(obj, iTween.Hash("a", 0, "time", 0.2f));
            help.Break(string.Empty);
        }

        void OnDestroy()
        {
            if (drEvent != null)
            {
                drEvent.DragEnd -= OnDragEnd;
                drEvent.DragStay -= OnDragStay;
                drEvent.DragStart -= OnDragStart;
                drEvent.DragEndFinish -= OnDragEndFinish;
            }
        }
    }
}
