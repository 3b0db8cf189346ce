/*
 * Runs the carrot round: seeds are dragged onto beds, the watering can is held over a seeded bed,
 * and grown carrots are dragged away. It listens to the DragEvent on its own object for drag
 * start, stay, over, out and end, and to each carrot's Grade2Event and touches. It moves the Help
 * hints through the seed, water and carrot contexts. The hare's animator reacts while a carrot is
 * dragged and when an ungrown carrot is touched. The third delivered carrot triggers the joy
 * animation and the scene exit.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class CarrotController : MonoBehaviour 
	{
		public Carrot[] carrots;

		public Animator wateringCan;
		public AudioSource wateringCanAudioSource;

		public string carrotStartName;
		public string seedStartName;

		public Animator hareAnimator;

		private DragEvent drEvent;
		private FXController fxController;
		private Help help;
		/// <summary>
		/// Delivered carrots; it is never reset or decremented.
		/// </summary>
		private int carrotNum;

		void Start () 
		{
			drEvent = GetComponent<DragEvent> ();
			drEvent.DragEndFinish += OnDragEndFinish;
			drEvent.DragStartFinish += OnDragStartFinish;
			drEvent.DragOver2 += OnDragOver2;
			drEvent.DragOut2 += OnDragOut2;
			drEvent.DragStay += OnDragStay;
			fxController  = FindObjectOfType<FXController>();

			foreach (Carrot c in carrots)
			{
				c.Grade2Event += OnGrade2Event;
				// Until a carrot reaches grade 2, touching it makes the hare play "Wrong".
				// OnGrade2Event removes this handler for that carrot.
				c.GetComponent<TouchDispatcher> ().Touch += OnCarrotTouch;
			}

			help = FindObjectOfType<Help> ();
			help.RegisterHelp ("seed", true, false, false);
		}


		void OnCarrotTouch()
		{
			hareAnimator.SetTrigger("Wrong");
		}

		void OnDragStartFinish(GameObject obj)
		{
			// Objects are matched by name prefix, so every carrot's name must start with
			// carrotStartName and every seed's with seedStartName.
			if (obj.name.StartsWith (carrotStartName))
			{
				hareAnimator.SetBool("ReactionBool", false);
			}
		}
	
		void OnDragStay(GameObject obj)
		{
			if (obj.name.StartsWith (carrotStartName))
			{
				hareAnimator.SetBool("ReactionBool", true);
			}
		}

		void OnGrade2Event (Carrot c)
		{
			wateringCan.SetBool ("InBool", false);
			c.GetComponent<TouchDispatcher> ().Touch -= OnCarrotTouch;
			if (fxController != null)
			{
				fxController.CreatCompleteFx(c.transform.position);
			}
			wateringCanAudioSource.Stop();
			help.Break ("water");
			// The "carrot" hint is registered only if it is not already current, so later carrots
			// reaching grade 2 do not register it again.
			if (help.currentContext != "carrot")
			{
				help.RegisterHelp ("carrot", true, false, false);
			}
		}

		void OnDragOver2 (GameObject obj, Collider2D coll)
		{
			if (obj != wateringCan.gameObject)
				return;
			wateringCan.SetBool ("InBool", true);
			// The collider the can touches must be a direct child of a Carrot object. Passing true
			// starts that carrot's two-second growth timer.
			coll.transform.parent.GetComponent<Carrot> ().HpReduction (true);
			wateringCanAudioSource.Play();
		}

		void OnDragOut2 (GameObject obj, Collider2D coll)
		{
			if (obj != wateringCan.gameObject)
				return;
			wateringCan.SetBool ("InBool", false);
			coll.transform.parent.GetComponent<Carrot> ().HpReduction (false);
			wateringCanAudioSource.Stop();
		}

		void OnDragEndFinish (GameObject obj)
		{
			BranchDrag branchDrag = obj.GetComponent<BranchDrag> ();
			if (obj.name.StartsWith (carrotStartName))
			{
				obj.GetComponent<Animator> ().SetTrigger ("Put");
				hareAnimator.SetBool("ReactionBool", false);
				carrotNum++;
				// With three delivered carrots the round ends. Earlier deliveries only play
				// "Correct2".
				if (carrotNum >= 3)
				{
					ObjectController.CallSetAnimatiorTriger("Joy");
					ExitScene.OnExitSceneEvent ();
				}
				else
				{
					ObjectController.CallSetAnimatiorTriger ("Correct2");
				}
				help.Break ("carrot");
			}
			
			if (obj.name.StartsWith (seedStartName))
			{
				// The seed's BranchDrag endPos must be a child of the Carrot bed it landed on.
				Carrot c = branchDrag.endPos.parent.GetComponent<Carrot> ();
				c.Grade1 ();
				
				// Disabling the bed's landing collider keeps a second seed from landing on the
				// same bed, and the seed fades to transparent over 0.3 s.
				branchDrag.endPos.GetComponent<Collider2D> ().enabled = false;
				iTween.ColorTo (obj, iTween.Hash ("a", 0, "time", 0.3f));
				
				ObjectController.CallSetAnimatiorTriger ("Correct");
				help.Break ("seed");
				if (help.currentContext != "water")
				{
					help.RegisterHelp ("water", true, false, false);
				}
			}

			// This step runs for every object that ends a drag on this DragEvent and reads
			// branchDrag.endPos, so such objects need a BranchDrag with endPos set.
			if (fxController != null)
			{
				fxController.CreatCompleteFx(branchDrag.endPos.position);
			}
		}

		void OnDestroy()
		{
			if (drEvent != null)
			{
				drEvent.DragEndFinish -= OnDragEndFinish;
				drEvent.DragStartFinish -= OnDragStartFinish;
				drEvent.DragOver2 -= OnDragOver2;
				drEvent.DragOut2 -= OnDragOut2;
				drEvent.DragStay -= OnDragStay;
			}
			
			foreach (Carrot c in carrots)
			{
				if (c != null)
				{
					c.Grade2Event -= OnGrade2Event;
					TouchDispatcher touch = c.GetComponent<TouchDispatcher>();
					if (touch != null)
					{
						touch.Touch -= OnCarrotTouch;
					}
				}
			}
		}
	}
}
