/*
 * Keeps a mushroom inert until the bush enables it: Start turns off its collider, BranchDrag,
 * SortingDrag and the collider on its touch object. When its drag finishes, those colliders are
 * switched off again, along with the collider of the end trigger it reached. The mushroom is then
 * parented to that trigger, so it stays in place and the spot stops reacting.
 */
using UnityEngine;




namespace Forestry.Scenes
{
    public class Mush : MonoBehaviour {


        public GameObject touch;
        DragEvent drEvent;


	    void Start () {
			drEvent = FindObjectOfType<DragEvent>();
            drEvent.DragEndFinish += OnDragEndFinish;
			GetComponent<Collider2D> ().enabled = false;
            GetComponent<BranchDrag>().enabled = false ;
            GetComponent<SortingDrag>().enabled = false;
            touch.GetComponent<Collider2D>().enabled = false;
        }


        /// <summary>
        /// Заканчиает перетаскивание, завершает режим перетаскивания
        /// и прикрепляет перетаскиваемый объект к родителю 
        /// к "якорю" означающему что объект встал на свое место
        /// </summary>
        /// <param name="obj"></param>
        void OnDragEndFinish(GameObject obj) {
            if (obj != gameObject) {
                return;
            }
			GetComponent<Collider2D> ().enabled = false;
			touch.GetComponent<Collider2D>().enabled = false;
			// currentTriggerEnd is read from BranchDrag and must be set by the time the drag
			// finishes.
			GetComponent<BranchDrag> ().currentTriggerEnd.GetComponent<Collider2D> ().enabled = false;

			transform.parent = GetComponent<BranchDrag> ().currentTriggerEnd.transform;

        }

        void OnDestroy() {
            if (drEvent != null) {
                drEvent.DragEndFinish -= OnDragEndFinish;
            }
        }

    }
}
