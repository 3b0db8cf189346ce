/*
 * A carrot bed that grows in two stages and is then pulled out by dragging upward. The controller
 * calls Grade1 when a seed lands. HpReduction starts or cancels a two-second watering timer, and
 * when that timer runs out the carrot reaches grade 2, announces it and only then subscribes to
 * touches. While the carrot is held, FixedUpdate maps upward pointer travel to the "Drag" animator
 * float. Reaching 1 adds the drag components, sends the touch again a frame later, and removes
 * this component. In autoplay, the bot's Delegate call runs the same pull on its own.
 */
using UnityEngine;
using System.Collections;

namespace Forestry.Scenes
{
	public class Carrot : MonoBehaviour, IBot
	{
		public delegate void Messager (Carrot c);
		public event Messager Grade2Event;

		private Animator animator;
		private TouchDispatcher touch;
		private bool touchEnable;
		private bool mouseDragUpdate;
		private bool botUpdate;
		private float botUpdateInc;
		private AudioSource thisAudio;
		private Vector3 touchMousePosition;
		/// <summary>
		/// The pull progress, from 0 to 1, last written in FixedUpdate and used as the start value
		/// of the release tween.
		/// </summary>
		internal float mouseDeltaPositionNormalized;
	

		void Start ()
		{
			animator = GetComponent<Animator> ();
			touch = GetComponent<TouchDispatcher>();
			thisAudio = GetComponent<AudioSource>();
		}

		void OnTouch ()
		{
			mouseDragUpdate = true;
			touchMousePosition = GetMousePositionToWorld ();
		}

		void OnTouchUp ()
		{
			if (mouseDragUpdate)
			{
				// Releasing before a full pull tweens the "Drag" float from the current progress
				// back to 0 at speed 4, through CarrotDragUpdate.
				iTween.ValueTo (gameObject, iTween.Hash ("from", mouseDeltaPositionNormalized, "to", 0f, "speed", 4f, "onupdate", "CarrotDragUpdate"));
			}
			mouseDragUpdate = false;
		}


		void FixedUpdate ()
		{
			if (mouseDragUpdate)
			{
				// Moving more than 1 world unit sideways from the touch point cancels the pull as
				// if the pointer were released.
				if (GetAbcDistanseX () > 1)
				{
					OnTouchUp ();
					return;
				}

				// Progress equals upward travel in world units: 0.6 units gives 0.6, and any
				// downward travel gives 0.
				mouseDeltaPositionNormalized = Mathf.Clamp01 (GetPositiveDistanseY ());
				CarrotDragUpdate (mouseDeltaPositionNormalized);
				// The exact comparison works because Clamp01 returns exactly 1 for any travel of 1
				// unit or more.
				if (mouseDeltaPositionNormalized == 1)
				{
					mouseDragUpdate = false;
					PrepareDrag ();
					StartCoroutine (SetupDrag ());
				}
			}
			
			// The bot pull runs only in autoplay after Delegate has been called. It adds 0.04 per
			// fixed step, so it takes about 25 steps, then adds the drag components and removes
			// this component without resending a touch.
			if (GlobalSettings.autoplay)
			if (botUpdate)
			{
				CarrotDragUpdate (botUpdateInc += 0.04f);
				if (botUpdateInc >= 1)
				{
					PrepareDrag ();
					botUpdate = false;
					Destroy (this);
				}
			}

		}

		void PrepareDrag ()
		{
			// The drag components are configured before the "Draging" trigger and sound so that
			// they are ready when the drag begins.
			BranchDrag bdrag = gameObject.AddComponent<BranchDrag> ();
			bdrag.overloadEndPos = true;
			bdrag.overrideDameColliderName = "CarrotDamCollider";
			SortingDrag sortdrag = gameObject.AddComponent<SortingDrag> ();
			sortdrag.sortingEnd = true;
			animator.SetTrigger ("Draging");
			thisAudio.Play();
		}


		public void Delegate(string [] args)
		{
			botUpdate = true;
		}

		IEnumerator SetupDrag ()
		{
			// Waiting one frame lets the newly added components start before the new touch reaches
			// them.
			yield return null;
			touch.OnTouch ();
			Destroy (this);
		}
	

		internal void CarrotDragUpdate (float parameter)
		{
			animator.SetFloat ("Drag", parameter);
		}
	

		Vector3 GetMousePositionToWorld ()
		{
			return Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
		}

		float GetPositiveDistanseY ()
		{
			float deltaY = GetMousePositionToWorld ().y - touchMousePosition.y;
			return deltaY > 0 ? deltaY : 0;
		}

		float GetAbcDistanseX ()
		{
			return Mathf.Abs (touchMousePosition.x - GetMousePositionToWorld ().x);
		}

		internal void Grade1 ()
		{
			animator.SetTrigger ("Grade1");
		}

		public void HpReduction (bool b)
		{
			// Starting and stopping by name is what makes the stop work. Leaving the can cancels
			// the pending grow, and moving back over restarts the full two seconds.
			StopCoroutine ("Grade2Delay");
			if (b)
			{
				StartCoroutine ("Grade2Delay");
			}

		}

		IEnumerator Grade2Delay ()
		{
			yield return new WaitForSeconds (2);
			if (Grade2Event != null)
			{
				Grade2Event (this);
			}
			animator.SetTrigger ("Grade2");
			// Touch handlers are added only here, so a carrot cannot be pulled before grade 2.
			touch.Touch += OnTouch;
			touch.TouchUp += OnTouchUp;
			ObjectController.CallSetAnimatiorTriger ("Correct2");
		}

		void OnDestroy()
		{
			if (touch != null)
			{
				touch.Touch -= OnTouch;
				touch.TouchUp -= OnTouchUp;
			}
		}
	}
}
