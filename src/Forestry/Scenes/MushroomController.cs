/*
 * Counts every finished drag in the scene and shows a completion effect at the dropped object when
 * an FXController exists. When the count equals numberMush, the squirrel rejoices.
 */
using UnityEngine;


namespace Forestry.Scenes
{
    //Если перетянули все грибы (numberMush), то белка радуется
    public class MushroomController : MonoBehaviour {

		public int numberMush = 8;
		public SquirrelMushroomController squirrel;
        int totalMush;
        Help help;
        DragEvent drEvent;
        FXController fx;

		void Start () {
            fx = FindObjectOfType<FXController>();
			drEvent = FindObjectOfType<DragEvent>();
			help = FindObjectOfType<Help>();
			drEvent.DragEndFinish += OnDragEndFinish;
			help.RegisterHelp("Find", false, false, false);
		}

		void OnDragEndFinish(GameObject obj) {
		    // Every DragEndFinish counts, whatever object was dragged. Joy fires only on an exact
		    // match, such as the 8th drag with the default value.
		    totalMush ++;
            if (fx) {
                fx.CreatCompleteFx(obj.transform.position);
            }

            if (totalMush == numberMush)
            {
                squirrel.Joy();
            }
		}
    }
}
