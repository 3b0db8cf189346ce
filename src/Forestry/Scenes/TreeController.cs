/*
 * Runs the tree's falling sequence from animation events. On FallStart, if the beaver has no
 * slivers left, the tree plays Fall and branch_6 is enabled. The tree also subscribes to the
 * static branch cut and shake events, and each of these fires the branch's own trigger name on
 * this Animator. Other events make the beaver tap, set the static Fall flag when the fall ends,
 * and delete the beaver's current branch.
 */
using UnityEngine;
using Forestry;




namespace Forestry.Scenes
{
    public class TreeController : MonoBehaviour {

        Animator animator;
        /// <summary>
        /// A static flag shared by all instances; EndFall sets it and this class never clears it.
        /// </summary>
        public static bool Fall = false;
        Help help;
        BeaverBarrageController beaver;
        ObjectController objContr;


        // Use this for initialization
        void Start () {
            beaver = FindObjectOfType<BeaverBarrageController>();
            help = FindObjectOfType<Help>();
            animator = GetComponent<Animator> ();
            objContr = GetComponent<ObjectController>();
            objContr.AnimationEvent += OnAnimationEvent;
	    }


        private void OnAnimationEvent(string param) {

            if (param == "FallStart") {
                // The fall starts only with zero slivers; otherwise the event is ignored.
                if (beaver.sliverCount == 0)
                {
                    animator.SetTrigger("Fall");
                    beaver.BranchEnable("branch_6", string.Empty);
                    BranchController.CutBranch += OnCutBranch;
                    BranchController.ShakeBranch += OnShakeBranch;
                    help.RegisterHelp("Rubka", false, false, false);
                }
                return;
            }

            if (param == "BeaverTap") {
                beaver.Tap();
                return;
            }

            if (param == "EndFall") {
                Fall = true;
                return;
            }

            if (param == "BranchCutting") {
                beaver.currentBranch.DeleteThis();
                return;
            }

            Debug.LogWarning(param + " не поддерживается");
        }

        /// <summary>
        /// Применяет анимацию сотрисения ветки по ее параметру
        /// </summary>
        /// <param name="branch"></param>
        private void OnShakeBranch(BranchController branch) {
            animator.SetTrigger(branch.animationShakeParametr);
        }

        /// <summary>
        /// Применяет анимацию перелома ветки по ее параметру
        /// </summary>
        /// <param name="branch"></param>
        private void OnCutBranch(BranchController branch) {
            animator.SetTrigger(branch.animationCutParameter);
        }

        void OnDestroy() {

            // The static events are removed in every case; removing a handler that was never added
            // has no effect.
            BranchController.CutBranch -= OnCutBranch;
            BranchController.ShakeBranch -= OnShakeBranch;

            if (objContr != null) {
                objContr.AnimationEvent -= OnAnimationEvent;
            }

        }

    }
}	
