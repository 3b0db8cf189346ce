/*
 * Extends BranchDrag with a named target collider and a scripted move. Entering or leaving the
 * collider named overColliderName raises DragOver or DragOut on the shared DragEvent. Over is
 * raised only when the base drag flag is set, unless autoplay is on. OnBotTouch lifts the object
 * to the Top layer and moves it over one second to a position stored earlier by Delegate("target",
 * name). Delegate("tostart") moves it back and restores layer s0.
 */
using UnityEngine;

namespace Forestry.Scenes
{
    public class OverBranchDrag : BranchDrag
    {
        public string overColliderName;

        Vector3 overtarget;
        Vector3 startThisPos;

        protected override void OnTriggerEnter2D(Collider2D coll)
        {
            base.OnTriggerEnter2D(coll);
            if (CheckName(coll.name))
            {
                if (GlobalSettings.autoplay)
                    drEvent.OnDragOver(gameObject, coll);
                else if (drag)
                    drEvent.OnDragOver(gameObject, coll);
            }  		
        }

        protected override void OnTriggerExit2D(Collider2D coll)
        {
            base.OnTriggerExit2D(coll);
            if (CheckName(coll.name))
            {
                drEvent.OnDragOut(gameObject, coll);
            }
        }

        public override  void OnBotTouch()
        {
            try
            {
                GetComponent<SortingDrag>().Sorting("Top");
            }
            catch { }
            startThisPos = transform.position;
            iTween.MoveTo(gameObject, iTween.Hash("position", overtarget, "time", 1, "easetype", iTween.EaseType.linear));
        }
        /// <summary>
        /// args[0] selects the action. For "target", args[1] names a scene object whose current
        /// position is stored, so it must be sent before OnBotTouch. "tostart" returns to the
        /// position that OnBotTouch recorded.
        /// </summary>
        public override  void Delegate(string[] args)
        {
            if (args[0] == "target")
            {
                var targetObject = GameObject.Find(args[1]);
                overtarget = targetObject.transform.position;
            }
            if (args[0] == "tostart")
            {
                iTween.MoveTo(gameObject, iTween.Hash("position", startThisPos, "time", 1, "easetype", iTween.EaseType.linear));
                try
                {
                    GetComponent<SortingDrag>().Sorting("s0");
                }
                catch { }
            }
        }

        bool CheckName(string name)
        {
            return name == overColliderName;
        }

    } 
}
