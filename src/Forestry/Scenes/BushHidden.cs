/*
 * Controls a bush that opens on touch to reveal one or two mushrooms, and closes once they have
 * been dragged away. A touch fires Open only from the Base.Stay state. The OpenEnd animation event
 * then turns off the bush collider and turns on each mushroom's collider, BranchDrag, SortingDrag
 * and touch collider. Drag-end events are counted for mush1 and mush2. When the last one ends,
 * CloseBool is set, end is raised and the bush collider comes back, so later touches send the
 * Empty emotion instead of Success.
 */
using UnityEngine;



namespace Forestry.Scenes
{
    public class BushHidden : MonoBehaviour {

        public GameObject mush1;
        public GameObject mush2;

        Animator animator;
        /// <summary>
        /// Counts drag-ends of mush1 or mush2 when mush2 is assigned; the bush closes when the
        /// count reaches 2.
        /// </summary>
        int mushEnd;
        bool end;
		Help help;
		DragEvent drEvent;
		EmotionsEvent emotions;
		TouchDispatcher touch;
		ObjectController objContr;

        // Use this for initialization
        void Start () {
			emotions = FindObjectOfType<EmotionsEvent>();
			drEvent = FindObjectOfType<DragEvent>();
			help = FindObjectOfType<Help>();
			animator = GetComponent<Animator>();
			touch = GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;
			objContr = GetComponent<ObjectController>();
			objContr.AnimationEvent += OnAnimationEvent;
			drEvent.DragEnd += OnDragEnd;
        }

		void OnDragEnd(GameObject obj) {

			// With no mush2 assigned, the first drag-end of mush1 closes the bush at once.
			if (obj == mush1 && mush2 == false) {
				animator.SetBool("CloseBool", true);
				end = true;
				GetComponent<Collider2D>().enabled = true;
			}

			if (mush2) {
                if (obj == mush1 || obj == mush2)
				{
                    mushEnd++;
					if (mushEnd == 2)
					{
						animator.SetBool("CloseBool", true);
						end = true;
						GetComponent<Collider2D>().enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Отрабатывает события завершения анимаций
		/// </summary>
		/// <param name="param">Название анимации</param>
		private void OnAnimationEvent(string param) {

			if (param == "OpenEnd") {
				help.Break("Find");
                help.RegisterHelp("Move", true, false, false);

                // After the bush has closed, a replay of OpenEnd still refreshes help but no
                // longer re-enables the mushrooms.
                if (end) {
                    return;
                }

                GetComponent<Collider2D>().enabled = false;
				mush1.GetComponent<Collider2D>().enabled = true;
                mush1.GetComponent<BranchDrag>().enabled = true;
				mush1.GetComponent<SortingDrag>().enabled = true;
				mush1.GetComponent<Mush>().touch.GetComponent<Collider2D>().enabled = true;

				if (!mush2) {
					return;
				}

				mush2.GetComponent<Collider2D>().enabled = true;
				mush2.GetComponent<BranchDrag>().enabled = true;
				mush2.GetComponent<SortingDrag>().enabled = true;
				mush2.GetComponent<Mush>().touch.GetComponent<Collider2D>().enabled = true;
				
                return;
            }

			Debug.LogWarning(param + " не поддерживается");
        }


        private void OnTouch() {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base.Stay")) {
                animator.SetTrigger("Open");
            }
			emotions.OnEmotions(end ? "Empty" : "Success");
		}

		void OnDestroy() {
			if (touch != null) {
				touch.Touch -= OnTouch;
			}
			if (drEvent != null) {
				drEvent.DragEnd -= OnDragEnd;
			}
			if (objContr != null)
			{
                objContr.AnimationEvent -= OnAnimationEvent;
			}
		}
    }
}
