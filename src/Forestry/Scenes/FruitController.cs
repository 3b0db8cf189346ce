/*
 * Counts finished berry drags in the fruit scene. Each DragEnd cancels the help hint and plays a
 * completion effect at completeTarget if an FXController exists. On exactly the berryCount-th drop
 * (9 by default), it tells the bear to StartJoy.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class FruitController : MonoBehaviour
    {
        public int berryCount = 9;
        public BearFruitController bear;
        public Transform completeTarget;

        int berryTotal;
        Help help;
        DragEvent drEvent;
        FXController fx;

        void Start()
        {
            fx = GameObject.FindObjectOfType<FXController>();
            drEvent = GameObject.FindObjectOfType<DragEvent>();
            help = GameObject.FindObjectOfType<Help>();
            // DragEnd is not filtered by name, so any drag ending in the scene counts toward
            // berryCount.
            drEvent.DragEnd += OnDragEnd;
            help.RegisterHelp("Find");
        }

        void OnDragEnd(GameObject obj)
        {
            help.Break(string.Empty);
            berryTotal++;
            if (berryTotal == berryCount)
            {
                bear.StartJoy();
            }
            if (fx)
            {
                fx.CreatCompleteFx(completeTarget.position);
            }
        }

        void OnDestroy()
        {
            if (drEvent != null)
            {
                drEvent.DragEnd -= OnDragEnd;
            }
        }
    }
}
