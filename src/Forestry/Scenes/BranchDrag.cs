/*
 * Makes an object draggable and settles it either on a drop target or back at its start. A touch
 * lifts and enlarges it by scaleSelect; in autoplay a Bezier tween flies it toward endPos instead.
 * On release, a collider under the pointer whose name starts with the dam collider name sends it
 * to endPos, otherwise it returns to startPos; Update animates either move and each stage is
 * reported to the scene's DragEvent.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class BranchDrag:MonoBehaviour, IBot
	{
		public bool sorting;
		public Transform endPos;
		public bool overloadEndPos;
		public bool sortingOnEndPos;
		public string overrideDameColliderName;

		[System.NonSerialized]
		public Vector3 target;

		protected DragEvent drEvent;
		internal GameObject currentTriggerEnd;

		private Vector3 startPos;
		private Quaternion targetRot;

		private Vector3 offset;
		protected bool drag;
		private bool end;
		private bool revers;
		
		public float scaleSelect = 0.2f;
		public float speed = 40;
		public float speedRotation = 20;

		public bool revertScaleEnd = true;
		public float breakDist = 1;
		public bool deleteHelp = true;
		/// <summary>
		/// Each instance with sorting set takes layer "s" plus this value in Start and then
		/// advances it, so the first gets s0 and the next s1; any instance's OnDestroy resets it to
		/// 0.
		/// </summary>
		public static int sortingLayerIndex;
		public static bool draggable;

		Transform tr;
		TouchDispatcher touch;
		Sorting sort;
		private Help help;
		private BezierTween bt;
		private float radius = 0.3f;

		private void OnEnable ()
		{
			drag = false;
			revers = false;
			end = false;
		}

		private void Start ()
		{
			drEvent = FindObjectOfType<DragEvent> ();
			help = FindObjectOfType<Help> ();
			tr = transform;
			sort = GetComponent<Sorting> ();
			if (sort == null)
				sort = gameObject.AddComponent<Sorting> ();
			if (sorting) {
				sort.SortingOverride ("s" + BranchDrag.sortingLayerIndex, true);
				sortingLayerIndex ++;
			}
			startPos = transform.position;
			touch = GetComponent<TouchDispatcher> ();
			if (touch == null)
				touch = gameObject.AddComponent<TouchDispatcher> ();
			// In autoplay a touch starts the scripted flight instead of a pointer drag; OnDestroy
			// removes both handlers, since removing one never added does nothing.
			if( GlobalSettings.autoplay )
			{
				touch.Touch += OnBotTouch;
			}else{
				touch.Touch += OnTouch;
			}
			touch.TouchUp += OnTouchUp;	    
		}

		private void Update ()
		{
			if (drag) {
				Vector3 mP = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
				tr.position = new Vector3 (mP.x, mP.y, 0) + new Vector3 (offset.x, offset.y, 0);
				float dist = Vector3.Distance (tr.position, startPos);
				if (dist > breakDist)
					drEvent.OnBreakDrag (gameObject);
			}
			if (revers) {
				// Moves a fixed speed per second toward target and snaps onto it once closer than
				// one frame's step; the move finishes only when also within 0.1 degrees of
				// targetRot around z, then reports end or start finish.
				Vector3 p = (target - tr.position).normalized * speed * Time.deltaTime;
				tr.Translate (p, Space.World);
				tr.rotation = Quaternion.Slerp (tr.rotation, targetRot, Time.deltaTime * speedRotation);
				if (Vector3.Distance (target, tr.position) < speed * Time.deltaTime) {
					tr.position = target;
				}
				float rot = Mathf.Abs (tr.rotation.eulerAngles.z - targetRot.eulerAngles.z);
				if (Vector3.Distance (target, tr.position) < speed * Time.deltaTime && rot < 0.1f) {
					revers = false;
					if (end)
						drEvent.OnDragEndFinish (gameObject);
					else
						drEvent.onDragStartFinish (gameObject);
				}
			}
			
			if( bt != null )
				if( bt.StepTween(true) )
				{
					end = true;
					bt = null;
					OnTouchUp();
				}
		}

		public virtual void OnBotTouch ()
		{
			bt = new BezierTween( tr, new BezierTween.Ease( Easing.Cubic.EaseInOut ) );
			// The x offset spans -0.1 to 0.9 of radius, so -0.03 to 0.27 with radius 0.3, and y
			// spans 0 to 0.3; the apex sits halfway across and up to one full distance above the
			// destination.
			Vector3 to = endPos.position + new Vector3((Random.value - 0.1f) * radius, Random.value * radius, 0 );
			float apexX = Mathf.Lerp( tr.position.x, to.x, 0.5f );
			float dist = Vector3.Distance( tr.position, to );
			float apexY = (Random.value) * dist + to.y;
			Vector3 apex = new Vector3( apexX, apexY, 0 );
			bt.StartTween( tr.position, apex, to, 500/100, false );
			try{
				GetComponent<SortingDrag>().Sorting("Top");
			}catch{}
			tr.localScale += new Vector3( scaleSelect, scaleSelect, scaleSelect );
			drEvent.OnDragStay ( gameObject );
		}

		internal void OnTouch ()
		{
			offset = tr.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			drag = true;
			draggable = true;
			tr.localScale += new Vector3 (scaleSelect, scaleSelect, scaleSelect);
			drEvent.OnDragStay (gameObject);
		}

		protected void OnTouchUp ()
		{
			if( bt != null )return;
			// Hits are limited by layer mask 512 and by name prefix, this object's own collider is
			// skipped, and the first match ends the search.
			Collider2D[] coll = Physics2D.OverlapPointAll (Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)),512);
			if (coll != null) {
				foreach (Collider2D c in coll) {
					if( c != GetComponent<Collider2D>() )
					if (c.gameObject.name.StartsWith (GetDamColliderName ())) {
						end = true;
						if( overloadEndPos )
							endPos = c.transform;
						currentTriggerEnd = c.gameObject;
						break;
					}
				}
			} else {
				end = false;
			}
			
			drag = false;
			draggable = false;
			if (end) {
				target = endPos.position;
				targetRot = endPos.rotation;
				GetComponent<Collider2D> ().enabled = false;
				drEvent.OnDragEnd (gameObject);
				if( help != null && deleteHelp )
					help.Break (string.Empty);
				if (revertScaleEnd)
					tr.localScale -= new Vector3 (scaleSelect, scaleSelect, scaleSelect);
				if (sortingOnEndPos) {
					SpriteRenderer sr = endPos.GetComponent<SpriteRenderer> ();
					if (sr != null)
						sort.SortingOverride (sr.sortingLayerName, sr.sortingOrder);
				}
			} else {
				// On a miss the rotation target is the current rotation, so the object only slides
				// back, and the select scale is always undone.
				target = startPos;
				targetRot = tr.rotation;
				drEvent.OnDragStart (gameObject);
				tr.localScale -= new Vector3 (scaleSelect, scaleSelect, scaleSelect);
			}
			revers = true;
		}
		
		protected virtual void OnTriggerEnter2D (Collider2D coll)
		{ 
		}
		
		protected virtual void OnTriggerExit2D (Collider2D coll)
		{
		}

		string GetDamColliderName (){
			return string.IsNullOrEmpty( overrideDameColliderName ) ? "DamCollider" : overrideDameColliderName;
		}

		public virtual void Delegate (string[] args)
		{
			if( args[0] == "target" )
			{
				endPos = GameObject.Find( args[1] ).transform;
				currentTriggerEnd = endPos.gameObject;
			}
		}
		
		private void OnDestroy ()
		{
			sortingLayerIndex = 0;
			if( touch != null )
			{
				touch.Touch -= OnBotTouch;
				touch.Touch -= OnTouch;
				touch.TouchUp -= OnTouchUp;
			}
		}
	}
}
