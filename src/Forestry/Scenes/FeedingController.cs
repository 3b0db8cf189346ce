/*
 * Coordinates the feeding scene. Start finds every EatController and makes each one draggable by
 * adding a BranchDrag aimed at endPos, a TouchDispatcher, a SortingDrag and a kinematic
 * Rigidbody2D. When a drag finishes, that food becomes the static currentEat, the moose is told to
 * eat, and all still-active food is locked until the moose's UnlockEat event calls Freed. AddEat
 * counts eaten items and calls the moose's Joy when the count reaches numberEat.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class FeedingController : MonoBehaviour
    {
        public int numberEat = 15;
        public Transform endPos;
        public MooseFeedingController moose;

        EatController[] eats;
        int current;
        Help help;
        DragEvent drEvent;

        /// <summary>
        /// Static so that MooseFeedingController's animation events can reach the item being eaten.
        /// Only one item is in play at a time because the others stay locked.
        /// </summary>
        public static EatController currentEat;

        void Start()
        {
            drEvent = GameObject.FindObjectOfType<DragEvent>();
            help = GameObject.FindObjectOfType<Help>();
            eats = GameObject.FindObjectsOfType<EatController>();
            Debug.Log("Найденно " + eats.Length + " объектов еды");
            foreach (var el in eats)
            {
                var branch = el.gameObject.AddComponent<BranchDrag>();
                branch.endPos = endPos;
                el.gameObject.AddComponent<TouchDispatcher>();
                el.gameObject.AddComponent<SortingDrag>();
                var rig = el.gameObject.AddComponent<Rigidbody2D>();
                rig.isKinematic = true;
            }
            drEvent.DragEndFinish += OnDragEndFinish;
            help.RegisterHelp("Eat");
        }

        void OnDragEndFinish(GameObject obj)
        {
            currentEat = obj.GetComponent<EatController>();
            moose.Eat();
            // Detaches the food so the moose's animation events can re-parent it to eatTarget.
            currentEat.transform.parent = null;
            foreach (var el in eats)
            {
                if (el.gameObject.activeSelf)
                    el.SendMessage("OnBusy");
            }
            help.Break(string.Empty);
        }

        internal void Freed()
        {
            foreach (var el in eats)
            {
                if (el.gameObject.activeSelf)
                    el.SendMessage("OnFreed");
            }
        }

        internal void AddEat()
        {
            current++;
            // Equality fires Joy once, exactly when the count reaches numberEat (15 by default).
            if (current == numberEat)
                moose.Joy();
        }

        void OnDestroy()
        {
            if (drEvent != null)
            {
                drEvent.DragEndFinish -= OnDragEndFinish;
            }
        }
    }
}
