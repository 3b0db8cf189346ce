/*
 * Lets the player draw a path by dragging this point: each move of more than 0.5 from the last
 * committed point either spawns a line segment toward the new position or, if it went rightward,
 * fails the attempt through Wrong. Releasing clears the segments and returns the point to its
 * start, after delayForDestroy if the attempt failed. Reaching FinishObj ends drawing for good
 * and, after delayForDestroy, tells the moose which Point trigger was crossed last before
 * destroying the point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Forestry.Scenes
{
	public class DrawPoint:MonoBehaviour, IBot
	{
		public GameObject line;
		public GameObject wrong;
		public GameObject finish;
		public bool debug;
		public float antsSpeed;
		public float delayForDestroy;
		public Transform[] iTweenPatch;
		public MooseSwampController moose;

		private GameObject _wrong;
		private GameObject _finish;

		private Vector3 offset;
		private Vector3 startPos;
		private Vector3 dragPos;
		private Vector3 oldDragPos;

		private Transform tr;
		private List<GameObject> lines = new List<GameObject> ();

		private int pointPath;

		private bool drag;
		private bool stop;
		private bool finishDraw;
		private bool delay;

		private bool helpBreak;

		private SpriteSwitchEvent sprSwitchEvent;
		private FXController fx;
		private TouchDispatcher touch;

		private Help help;
		
				private void Start ()
		{
			fx = FindObjectOfType<FXController> ();
			sprSwitchEvent = FindObjectOfType<SpriteSwitchEvent> ();
			help = FindObjectOfType<Help> ();
			tr = transform;
			touch = GetComponent<TouchDispatcher> ();
			touch.Touch += OnTouch;
			touch.TouchUp += OnTouchUp;
			startPos = tr.position;
			help.RegisterHelp ("Help", true, false, false);
		}

		private  void Update ()
		{
			if( drag )
			{
				if( !helpBreak )
				{
					help.Break(string.Empty);
					helpBreak = true;
				}
				if (!GlobalSettings.autoplay)
				{
					dragPos = Camera.main.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, 0 ) ); 
					tr.position = new Vector3( dragPos.x, dragPos.y, 0 );
				}else{
					dragPos = tr.position;
				}

				float dragDist = Vector3.Distance( oldDragPos, dragPos );
				// Example: from x 2 to x 1.4 the 0.6 step adds a segment; from x 1.4 to x 1.9 it
				// calls Wrong, which returns early in autoplay, so there a rightward step adds
				// nothing and leaves oldDragPos unchanged.
				if( dragDist > 0.5f ){
					if( dragPos.x - oldDragPos.x > 0 )
					{
						Wrong ();
					}
				else
						{
						GameObject l = Instantiate (line);
						l.transform.position = new Vector3 (oldDragPos.x, oldDragPos.y, 0);
						Vector3 dir = new Vector3 (dragPos.x, dragPos.y, 0) - l.transform.position;
						l.transform.rotation = Quaternion.LookRotation (dir);
						l.transform.Rotate (Vector3.up, 90.0f);
						oldDragPos = dragPos;
						lines.Add (l);
						}
					}
				}
		}

		private void OnTouch ()
		{
			if( finishDraw )
				return;
			// delay stays set while DelayTouchUp waits, so touches during that pause are ignored.
			if( delay )
				return;
			oldDragPos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			drag = true;
			stop = false;
		}

		public void Delegate (string[] args)
		{
			// Autoplay path: iTween moves the point along iTweenPatch over 5 seconds, and with
			// drag set Update samples its position to lay segments.
			iTween.MoveTo (gameObject, iTween.Hash("movetopath",true,"path",iTweenPatch, "time",5, "easetype", iTween.EaseType.easeInOutCubic));
			oldDragPos = tr.position;
			drag = true;
		}

		private void OnTouchUp ()
		{
			if( finishDraw )
				return;
			drag = false;
			// pointPath restarts at 0, so only Point triggers crossed during the current stroke
			// count.
			pointPath = 0;
			StartCoroutine (DelayTouchUp ());
		}

		private IEnumerator DelayTouchUp ()
		{
			delay = true;
			yield return new WaitForSeconds (stop ? delayForDestroy : 0);
			delay = false;
			tr.position = startPos;
			foreach (GameObject l in lines) {
				if (l != null)
					Destroy (l);
			}
			lines = new List<GameObject> ();
			Destroy (_wrong);
		}

		private IEnumerator DelayWalk ()
		{
			yield return new WaitForSeconds (delayForDestroy);
			foreach (GameObject l in lines)
			if (l != null)
				Destroy (l);
			Destroy (_finish);
			moose.Walk (pointPath);
			Destroy (gameObject);
		}

		private void OnTriggerEnter2D (Collider2D coll)
		{
			if (coll.name == "WrongObj")
				Wrong ();
			if (coll.name == "FinishObj") {
				drag = false;
				finishDraw = true;
				_finish = Instantiate (finish);
				_finish.transform.position = tr.position;
				if (debug)
					GameObject.Find ("Point" + pointPath).GetComponent<Renderer> ().enabled = true;
				StartCoroutine (DelayWalk ());
				if(fx)
					fx.CreatCompleteFx(_finish.transform.position);
			}
			if (coll.name.StartsWith ("Point"))
				pointPath = int.Parse (coll.name.Substring (5));
		}

		private void Wrong ()
		{
			if (GlobalSettings.autoplay)
				return;
			stop = true;
			drag = false;
			sprSwitchEvent.OnSwitch ("Red");
			_wrong = Instantiate (wrong);
			_wrong.transform.position = tr.position;
			try{
				_wrong.transform.rotation = lines [lines.Count - 1].transform.rotation;
				}catch{}
		}

		private void OnDestroy ()
		{
			if( touch != null )
			{
				touch.Touch -= OnTouch;
				touch.TouchUp -= OnTouchUp;
			}
		}
	}
}
