/*
 * Runs the tree and branch sequence for this animator. Each accepted touch spends one of
 * sliverCount and triggers Cut; animation events coming back through ObjectController then shake
 * the tree, drop a sliver animator, finish walks and cut the chosen branch. Branch clicks arrive
 * through BranchController's static events, a static lock admits one at a time, and each DragEvent
 * drag end releases it through BranchEnable while unlocking the next branches by numBranchCutting.
 */
using UnityEngine;
using System;

namespace Forestry.Scenes
{
	public class BeaverBarrageController:MonoBehaviour
	{
		public int sliverCount = 3;
		public BoxCollider2D collider2;
		public Animator s1;
		public Animator s2;
		public Animator s3;
		public Animator treeAnimator;
		public Animator end;
		public float idle2Random = 0.2f;

		[NonSerialized]
		public BranchController currentBranch;

		/// <summary>
		/// Static, so shared by every instance: set by an accepted branch click and cleared only by
		/// BranchEnable, and while set further clicks are refused.
		/// </summary>
		private static bool brachGetSlipp;
		private Animator animator;
		private bool walk1;
		private bool walk2;
		private int numBranchCutting;
		private bool cuttingTree = true;
		private Help help;
		private DragEvent drEvent;
		private TouchDispatcher touch;
		private ObjectController objContr;

		private void Start ()
		{
			drEvent = FindObjectOfType<DragEvent> ();
			help = FindObjectOfType<Help> ();
			animator = GetComponent<Animator> ();
			drEvent.DragEnd += OnBranchEnd;
			BranchController.ShakeBranch += OnShakeBranch;
			BranchController.ClickBranch += OnClickBranch;
			touch = GetComponent<TouchDispatcher> ();
			touch.Touch += OnTouch;
			objContr = GetComponent<ObjectController>();
			objContr.AnimationEvent += OnAnimationEvent;

			help.RegisterHelp ("Log", true, false, false);
		}

		private void OnAnimationEvent (string param)
		{
			if( param == "NoOff" )
			{
				animator.ResetTrigger ("No");
				return;
			}
			if( param == "ShakeStart" )
			{
				treeAnimator.SetTrigger( "Shake" );
				creatSliver ();
				return;
			}
			if( param == "CutBranchEnd" )
			{
				currentBranch.Cut ();
				return;
			}
			if( param == "WalkEnd" )
			{
				if (currentBranch != null) {
					animator.SetBool (currentBranch.cutBranchParametr, true);
				} else {
					Debug.LogError( "Текущая ветка не найденна");
				}
				return;
			}
			if( param == "IdleRandome" )
			{
				if( UnityEngine.Random.value < idle2Random )
					animator.SetTrigger( "Idle2" );
				return;
			}
			Debug.LogWarning( param + " не поддерживается" );
		}

		private void OnTouch ()
		{
			// While slivers remain, touches during the two-second CuttingTrue cooldown are
			// ignored; once all are spent a touch plays Tap, and only from Beaver_Idle1 or
			// Beaver_Idle2 on layer 0.
			if (sliverCount > 0 && cuttingTree) {
				cuttingTree = false;
				sliverCount--;
				animator.SetTrigger ("Cut");
				StartCoroutine( CuttingTrue() );
				help.Break(string.Empty);
			} else {
				if (sliverCount <= 0 )
				if( AnimationController.CurrentAnimation ( animator,"Beaver_Idle1",0 )
                    || AnimationController.CurrentAnimation( animator,"Beaver_Idle2",0 ) )
					Tap ();
			}
		}

		private void OnShakeBranch (BranchController branch)
		{
			// OnClickBranch re-raises ShakeBranch for every click, so an accepted branch comes
			// back here and is ignored; a refused click on another branch shows No if idle and
			// TreeController.Fall is set.
			if (branch == currentBranch)
				return;
			if (AnimationController.CurrentAnimation( animator,"Beaver_Idle1", 0 ) && TreeController.Fall ) {
				animator.SetTrigger ("No");
			}
		}

		System.Collections.IEnumerator CuttingTrue ()
		{
			yield return new WaitForSeconds (2); 
			cuttingTree = true;
		}

		public void Tap ()
		{
			animator.SetTrigger ("Tap");
		}

		private void creatSliver ()
		{
			// Reads the count left after OnTouch's decrement: with the default 3, counts 2, 1 and
			// 0 drop s1, s2 and s3 in turn; any other value drops nothing.
			switch (sliverCount) {
			case 2:
				{
					s1.SetTrigger ("Drop");
					break;
				}
			case 1:
				{
					s2.SetTrigger ("Drop");
					break;
				}
			case 0:
				{
					s3.SetTrigger ("Drop");
					break;
				}
			default:
				break;
			}
		}

		public void BranchEnable (string branchName1 = "", string branchName2 = "")
		{
			collider2.enabled = false;
			brachGetSlipp = false;
			if (branchName1 != string.Empty) {
				GameObject.Find (branchName1).GetComponent<BranchController> ().cutEnable = true;
			}
			if (branchName2 != string.Empty) {
				GameObject.Find (branchName2).GetComponent<BranchController> ().cutEnable = true;
			}
		}

		private void OnClickBranch (BranchController branch)
		{
			if (branch.cutEnable && !brachGetSlipp) {
				brachGetSlipp = true;
				branch.cutEnable = false;
				currentBranch = branch;
				// walk1 and walk2 record whether each side's walk has played; the first click on a
				// side triggers its walk, and later clicks there trigger the cut directly.
				if( branch.walk == "Walk1" && walk1 || branch.walk == "Walk2" && walk2 )
					animator.SetTrigger (branch.cutBranchParametr);
				if(branch.walk == "Walk1" && !walk1){
					animator.SetTrigger (branch.walk);
					walk1 = true;
				}
				if(branch.walk == "Walk2" && !walk2){
					animator.SetTrigger (branch.walk);
					walk2 = true;
				}
				numBranchCutting++;
				help.Break(string.Empty);
			}
			branch.OnShakeBranch ();
		}

		private void OnBranchEnd (GameObject obj)
		{
			// numBranchCutting counts accepted clicks: after 1 branch_2 and branch_3 unlock, after
			// 3 branch_4 and branch_1, after 5 branch_5; after 2 and 4 only the lock clears, and
			// after 6 both End triggers fire.
			switch (numBranchCutting) {
			case 1:
				{
					BranchEnable ("branch_2", "branch_3");
					break;
				}
			case 2:
				{
					BranchEnable ();
					break;
				}
			case 3:
				{
					BranchEnable ("branch_4", "branch_1");
					break;
				}
			case 4:
				{
					BranchEnable ();
					break;
				}
			case 5:
				{
					BranchEnable ("branch_5");
					break;
				}
			case 6:
				{
					animator.SetTrigger ("End");
					end.SetTrigger("End");
					break;
				}
			default:
				break;
			}
		}

		private void OnDestroy ()
		{
			// These events are static, so they must be removed here or they would keep calling
			// into this destroyed object.
			BranchController.ClickBranch -= OnClickBranch;
			BranchController.ShakeBranch -= OnShakeBranch;
			if( drEvent != null )
				drEvent.DragEnd -= OnBranchEnd;
			if( touch != null )
				touch.Touch -= OnTouch;
			if( objContr != null )
				objContr.AnimationEvent -= OnAnimationEvent;
		}
	}
}
