/*
 * Plays Tap when touched while in Moose_Idle1 or Moose_Idle2, activates fire on the "Fire"
 * animation event, and starts the walk picked by DrawPoint through a numbered "path" trigger.
 * Function lets an animation event forward a touch to another scene object named in its arguments.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class MooseSwampController:MonoBehaviour, IFunction
	{
		public GameObject fire;
		public DrawPoint drawPoint;

		private Animator animator;
		private TouchDispatcher touch;
		private ObjectController objContr;
		private Vector3 touchMousePos;

		private void Start ()
		{
			animator = GetComponent<Animator> ();
			// GetComponentInChildren checks this object first, so the TouchDispatcher may sit here
			// or on any child.
			touch = GetComponentInChildren<TouchDispatcher> ();
			touch.Touch += OnTouch;
			objContr = GetComponent<ObjectController>();
			objContr.AnimationEvent += OnAnimationEvent;
		}

		private void OnTouchDrawPoint ()
		{
			touchMousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
		}

		private void OnTouchUpDrawPoint ()
		{
			Vector3 upMousePos = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));
			if (Mathf.Abs (touchMousePos.x - upMousePos.x) < 0.17f && Mathf.Abs (touchMousePos.y - upMousePos.y) < 0.17f)
				OnTouch ();
		}

		private void OnTouch ()
		{
			if( animator.GetCurrentAnimatorStateInfo (0).IsName ("Moose_Idle1") || animator.GetCurrentAnimatorStateInfo (0).IsName ("Moose_Idle2") )
				animator.SetTrigger ("Tap");
		}

		private void OnAnimationEvent (string param)
		{
			if( param == "Finish" )
				return;
			if( param == "Fire" )
			{
				fire.SetActive( true );
				return;
			}
			Debug.LogWarning( param + " не поддерживается" );
		}

		internal void Walk (int path)
		{
			// Example: Walk(3) sets trigger "path3"; the number is the last Point trigger
			// DrawPoint passed, or 0 if none.
			animator.SetTrigger("path"+path);
		}

		public void Function (string[] args)
		{
			// args[1] must name a scene object with a TouchDispatcher; each failure logs a warning
			// and pauses the editor through Debug.Break, and a missing argument stops before any
			// lookup.
			if( args.Length < 2 )
				{
					Debug.LogWarning( "Нужно указать имя объекта 2-м параметром в событии анимации" );
					Debug.Break();
					return;
				}
			string objName = args[1];
			
			GameObject go = GameObject.Find( objName );
			TouchDispatcher targetTouch = null;
			if( go != null ){
				targetTouch = go.GetComponent<TouchDispatcher>();
			}else{
				Debug.LogWarning( "Объект не найден на сцене "+objName );
				Debug.Break();
			}
			if( targetTouch != null ){
				// Calls its OnTouch directly, so the target reacts as if it had been touched.
				targetTouch.OnTouch();
			}else{
				Debug.LogWarning( "Объект должен иметь компонент TouchDispather "+objName );
				Debug.Break();
			}
		}
		private void OnDestroy ()
		{
			if( touch != null )
				touch.Touch -= OnTouch;
			if( objContr != null )
				objContr.AnimationEvent -= OnAnimationEvent;
		}
	}
}
