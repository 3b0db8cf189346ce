/*
 * Exposes three static events, ClickBranch, CutBranch and ShakeBranch, each raised with the branch
 * as argument; a touch on the branch raises ClickBranch, and Cut disables its collider before
 * raising CutBranch. DeleteThis swaps the fixed branch for a draggable copy: the clone, moved 0.5
 * back on z, gets a BranchDrag aimed at endPos and a SortingDrag and loses its BranchController so
 * it raises no branch events, while the original's renderers are hidden and only this component is
 * destroyed.
 */
using UnityEngine;
using System;

namespace Forestry.Scenes
{
	public class BranchController:MonoBehaviour
	{
		public string walk;
		public string cutBranchParametr;
		public string animationCutParameter;
		public string animationShakeParametr;

		public Transform endPos;
		[NonSerialized]
		public bool cutEnable;
		[NonSerialized]
		public bool cutting;

		public delegate void Messager (BranchController branch);
		public static event Messager ClickBranch;
		public static event Messager CutBranch;
		public static event Messager ShakeBranch;

		private Help help;
		private TouchDispatcher touch;
		
		public void OnClickBranch ()
		{
			if (ClickBranch != null)
				ClickBranch (this);
		}

		public void OnCutBranch ()
		{
			if (CutBranch != null)
				CutBranch (this);
		}

		public void OnShakeBranch ()
		{
			if (ShakeBranch != null)
				ShakeBranch (this);
		}

		private void Start ()
		{
			help = FindObjectOfType<Help> ();
			touch = GetComponent<TouchDispatcher> ();
			touch.Touch += OnTouch;
		}

		private void OnTouch ()
		{
			OnClickBranch ();
		}

		public void Cut ()
		{
			GetComponent<Collider2D> ().enabled = false;
			OnCutBranch ();
		}

		public void DeleteThis ()
		{
			Vector3 pos = transform.TransformPoint (Vector3.zero);
			GameObject go = Instantiate (gameObject, pos, transform.rotation);
			go.transform.position += new Vector3 (0, 0, -0.5f);
			go.GetComponent<Collider2D>().enabled = true;
			var drag = go.AddComponent<BranchDrag> ();
			drag.endPos = endPos;
			drag.sorting = true;
			Destroy (go.GetComponent<BranchController> ());
			go.name = name + "Drag";
			go.AddComponent<SortingDrag> ();

			gameObject.GetComponent<Renderer> ().enabled = false;
			// Only direct children are hidden, and each is expected to carry a Renderer.
			foreach (Transform t in transform) {
				t.gameObject.GetComponent<Renderer> ().enabled = false;
			}

			help.RegisterHelp ("Stroyka",false,false,false);
			Destroy (this);
		}

		private void OnDestroy ()
		{
			if( touch != null )
				touch.Touch -= OnTouch;
		}
	}
}
