/*
 * Turns single-finger touches into static events and per-object callbacks each frame. Update reads
 * the touch phase, raises screen-space down, up and move events, and raycasts 2D colliders on
 * press and release to reach ITouch2D and IDrag2D components. Drag targets found on a press are
 * held until release and get world-space drag calls on each move. Every object-directed call also
 * reports, through OnWaitForTouch, the time since the previous one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telravo
{
	public class TouchController : Singleton<TouchController>
	{
		public bool touchDisable = false;
		/// <summary>
		/// Drag targets from the collider pressed at touch start; null means no drag is active, and
		/// CallOnDragEnded sets it back to null.
		/// </summary>
		private List<IDrag2D> dragingList = null;
		private bool touchMove;
		/// <summary>
		/// Realtime of the last object-directed touch event, set in Start so the first wait
		/// measures from startup.
		/// </summary>
		private float lastTouchTime;
		public delegate void TouchDelegate(Vector2 input);
		public delegate void TouchIDrag2DDelegate(Vector2 input, string objName);
		public delegate void TouchITouch2DDelegate(Vector2 input, string objectName);
		public delegate void WaitForTouchDelegate(float duration);
		public delegate void BackButtonDelegate();

		public static event TouchDelegate OnTouchDown;
		public static event TouchDelegate OnTouchUp;
		public static event TouchDelegate OnTouchMove;
		public static event TouchITouch2DDelegate OnTouchBegine;
		public static event TouchITouch2DDelegate OnTouchEnded;
		public static event TouchIDrag2DDelegate OnDrag;
		public static event TouchIDrag2DDelegate OnDragEnded;
		public static event WaitForTouchDelegate OnWaitForTouch;
		public static event BackButtonDelegate OnBackButton;

		public void CallOnTouchDown(Vector2 input)
		{
			if (OnTouchDown != null)
				OnTouchDown(input);
		}

		public void CallOnTouchUp(Vector2 input)
		{
			if (OnTouchUp != null)
				OnTouchUp(input);
		}

		public void CallOnTouchMove(Vector2 input)
		{
			if (OnTouchMove != null)
				OnTouchMove(input);
		}

		public void CallOnBackButton()
		{
			if (OnBackButton != null)
				OnBackButton();
		}

		public void CallOnTouchBegine(Vector2 input, ITouch2D[] targets)
		{
      CallOnWaitForTouch();
			foreach (var item in targets)
			{
				item.OnTouchBegin(input);
			}

			// Only the first target's object name is reported, so targets must hold at least one
			// entry.
			if (OnTouchBegine != null)
				OnTouchBegine(input, targets[0].GetObject().name);
		}

		public void CallOnTouchEnded(Vector2 input, ITouch2D[] targets)
		{
			CallOnWaitForTouch();
			foreach (var item in targets)
			{
				item.OnTouchEnded(input);
			}

			if (OnTouchEnded != null)
				OnTouchEnded(input, targets[0].GetObject().name);
		}

		public void CallOnDrag(Vector2 input, IDrag2D[] targets)
		{
			CallOnWaitForTouch();
			foreach (var item in targets)
			{
				item.OnDrag(input);
			}
			if (OnDrag != null)
				OnDrag(input, targets[0].GetObject().name);
		}

		public void CallOnDragEnded(Vector2 input, IDrag2D[] targets)
		{
			CallOnWaitForTouch();
			foreach (var item in targets)
			{
				item.OnDragEnded(input);
			}
			if (OnDragEnded != null)
				OnDragEnded(input, targets[0].GetObject().name);
			// Clearing here ends the drag, so later moves stop calling CallOnDrag until a new
			// press finds drag targets.
			dragingList = null;
		}

		private void CallOnWaitForTouch()
		{
			// Time since the previous call, e.g. touches at 3.0 s and 5.5 s report 2.5.
			float duration = Time.realtimeSinceStartup - lastTouchTime;
			if (OnWaitForTouch != null)
				OnWaitForTouch(duration);
			lastTouchTime = Time.realtimeSinceStartup;
		}

		void Start()
		{
			lastTouchTime = Time.realtimeSinceStartup;
		}

		void Update()
		{
			if (touchDisable)
				return;
			// Frames with more or fewer than one touch are skipped, leaving any drag state
			// untouched.
			if (Input.touchCount == 1)
			{
				// Touches over UI elements skip raycasting; only their release is handled, in the
				// else branch below.
				if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
				{
					Touch myTouch = Input.GetTouch(0);
					// A cancelled touch counts as a release, so a drag never outlives it.
					if (myTouch.phase == TouchPhase.Canceled)
						myTouch.phase = TouchPhase.Ended;

					if (myTouch.phase == TouchPhase.Ended)
					{
						// Drag end comes before touch-up and before the release raycast, so drag
						// targets see their end first.
						if (dragingList != null)
						{
							CallOnDragEnded(Camera.main.ScreenToWorldPoint(myTouch.position), dragingList.ToArray());
						}
					}

					if ((myTouch.phase == TouchPhase.Began) || (myTouch.phase == TouchPhase.Ended))
					{
						if (myTouch.phase == TouchPhase.Began)
						{
							if (OnTouchDown != null)
								OnTouchDown(myTouch.position);
						}
						if (myTouch.phase == TouchPhase.Ended)
						{
							if (OnTouchUp != null)
								OnTouchUp(myTouch.position);
						}
						// Object hits are sought only on press and release; moves reuse
						// dragingList instead of raycasting.
						Ray myRay = Camera.main.ScreenPointToRay(myTouch.position);

						RaycastHit2D hit = Physics2D.Raycast(myRay.origin, myRay.direction);
						if (hit.collider != null)
						{
							Component[] components = hit.collider.GetComponents<MonoBehaviour>();
							List<ITouch2D> touchTargets = new List<ITouch2D>();
							List<IDrag2D> dragTargets = new List<IDrag2D>();
							foreach (var item in components)
							{
								if (item is ITouch2D)
									touchTargets.Add(item as ITouch2D);
								if (item is IDrag2D)
									dragTargets.Add(item as IDrag2D);
							}
							if (touchTargets.Count > 0)
							{
								if (myTouch.phase == TouchPhase.Began)
								{
									CallOnTouchBegine(Camera.main.ScreenToWorldPoint(myTouch.position), touchTargets.ToArray());
								}

								if (myTouch.phase == TouchPhase.Ended)
								{
									CallOnTouchEnded(Camera.main.ScreenToWorldPoint(myTouch.position), touchTargets.ToArray());
								}
							}

							if (dragTargets.Count > 0 && myTouch.phase == TouchPhase.Began)
							{
								dragingList = dragTargets;
							}
						}
					}

					if (myTouch.phase == TouchPhase.Moved)
					{
						if (dragingList != null)
						{
							CallOnDrag(Camera.main.ScreenToWorldPoint(myTouch.position), dragingList.ToArray());
						}
						// Move listeners get the raw screen position, while object callbacks above
						// get world coordinates.
						CallOnTouchMove(myTouch.position);
					}
				}
				// A release over UI still ends a drag and lifts the finger, though no object hears it.
				else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					if (dragingList != null)
						CallOnDragEnded(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), dragingList.ToArray());
					CallOnTouchUp(Input.GetTouch(0).position);
				}
			}

			// Escape is read even in frames with no touch.
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				CallOnBackButton();
			}
		}
	}
}
