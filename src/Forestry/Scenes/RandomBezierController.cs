/*
 * Flies one bee along random Bezier curves through the rectangle between the scene objects "min"
 * and "max", and lets it attack the bear. All bees share the static attack flag, so only one can
 * start an attack at a time. An attack starts when a curve finishes, timeForStartAttack has passed
 * and the bear is jumping. The bee then pauses, sets "Attack", and the animation's "StartAttack"
 * event launches a curve ending at "AttackPoint". Touching a "Collider" object attaches the bee
 * and starts the sting timer. A touch or the timer ends the attack, and only the timer also knocks
 * the bear down.
 */
using UnityEngine;
using System.Collections;

namespace Forestry.Scenes
{
	public class RandomBezierController : MonoBehaviour 
	{
		public Animator animator;
		public float speed = 1.0f;
		public float forwardSpeed = 1.5f;
		public float pauseBetweenMin = 1;
		public float pauseBetweenMax = 2;
		public float timeForStartAttack = 5;
		public float timeSting = 2;
		public float timeAttack = 1.5f;
		public float stayAnimationRandom = 0.2f;
		public bool debug = true;
		public AudioClip[] fly;
		public GameObject debugPointInstans;
		/// <summary>
		/// Shared by all bees. It is set when a bee claims an attack and cleared timeAttack seconds
		/// after that bee stops. The hive also sets it while spawning.
		/// </summary>
		public static bool attack;
		/// <summary>
		/// Marks whether this particular bee is the one currently attacking.
		/// </summary>
		private bool thisAttack;
		private bool attackEnable = false;
		private bool playTween = true;

		private bool collision;
		private GameObject debugControlPoint;
		private GameObject debugEndPoint;
		private BezierTween bt;
		private Transform min;
		private Transform max;
		private Transform attackPoint;
		private bool coroutine;
		
		private FlipFromDirection flip;
		private Bear_BeeHiveController bear;
		private Help help;
		private TouchDispatcher touch;
		/// <summary>
		/// Turned off while this bee attacks, so a touch during an attack does not also make the
		/// bee flee.
		/// </summary>
		private bool touchEnable = true;
		private bool joyFlag;
		
		void Start () 
		{
			help = FindObjectOfType<Help> ();
			// The clip index is rounded, so with three clips the first and last are each half as
			// likely as the middle one.
			int clipIndex = Mathf.RoundToInt (Random.value * (fly.Length - 1));
			GetComponent<AudioSource>().clip = fly[clipIndex];
			GetComponent<AudioSource>().Play();
			min = GameObject.Find("min").transform;
			max = GameObject.Find("max").transform;
			attackPoint = GameObject.Find("AttackPoint").transform;
			bear = GameObject.Find("Bear_Beehive").GetComponent<Bear_BeeHiveController> ();

			flip = GetComponent<FlipFromDirection>();
			// The collider is enabled only during an attack, so the bee can only hit the bear
			// while attacking.
			GetComponent<Collider2D>().enabled = false;
			bt = new BezierTween(transform, new BezierTween.Ease(Easing.Cubic.EaseInOut));
			
			StartTween(speed);
			StartCoroutine(AttackEnable());

			touch = GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;

			animator.GetComponent<ObjectController> ().AnimationEvent += OnAnimationEvent;
		}

		void OnAnimationEvent(string param)
		{
			if (param == "StartAttack")
			{
				StartTween(speed);
				return; 
			}
			Debug.LogWarning(param + " не поддерживается");
		}

		public void Sorting(string layer)
		{
			SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sprite in sprites)
			{
				sprite.sortingLayerName = layer;
			}
		}
		
		void Update()
		{
			// Work is done only when StepTween reports true and no pause coroutine is pending, so
			// overlapping pauses are never started.
			if (bt != null && bt.StepTween(playTween) && !coroutine)
			{
				if (!attack && attackEnable && bear.jump)
				{
					attack = true;
					thisAttack = true;
					GetComponent<Collider2D>().enabled = true;
					collision = false;
					StartCoroutine(WaitForTween(true));
					touchEnable = false;
				}
				
				
				// A bee that is not attacking pauses and then flies a new random curve. An
				// attacking bee is left alone until it hits or is stopped.
				if (!thisAttack)
				{
					StartCoroutine(WaitForTween(false));
					touchEnable = true;
				}
			}
			
			// When the bear rejoices, each bee stops its attack once and starts a new curve.
			if (bear.joy && !joyFlag)
			{
				AttackStop();
				joyFlag = true; 
			}
		}


		public void OnTouch()
		{
			// Touching an attacking bee stops the attack and updates the help hints. Because
			// touchEnable is still false, the flee branch below is skipped.
			if (thisAttack){
				AttackStop();
				help.Break(string.Empty);
				help.AddBreak("Attack");
			}
			
			if (touchEnable)
			{
				// Scared bees fly a fresh random curve at forwardSpeed. "Fear" is not cleared
				// anywhere in this component.
				StartTween(forwardSpeed);
				animator.SetBool("Fear", true);
			}
		}
		
		
		
		void OnTriggerEnter2D(Collider2D coll)
		{
			if (collision)
				return;			
			if (coll.gameObject.tag == "Collider")
			{
				// Parenting makes the bee follow what it hit. Freezing the curve and flip keeps it
				// in place while "Ukus" plays.
				transform.parent = coll.gameObject.transform;
				playTween = false;
				flip.enabled = false;
				StartCoroutine(TimeSting());
				collision = true;
				animator.SetBool("Attack", false);
				animator.SetBool("Ukus", true);
			}
		}
		
		public void StartTween (float _speed) 
		{
			// Debug markers appear only in debug builds with debug enabled.
			Vector3[] points = GetRandomPointsFromRect(min.position, max.position, attackPoint.position, thisAttack, Debug.isDebugBuild ? debug : false, debugPointInstans);
			bt.StartTween (points[0], points[1], points[2], _speed, false);
		}

		Vector3[] GetRandomPointsFromRect(Vector3 _min, Vector3 _max, Vector3 target, bool attack, bool debPoint = false, GameObject debPointInstans = null)
		{
			float w = -_min.x + _max.x;
			float h = -_min.y + _max.y;
			float mW = _min.x;
			float mH = _min.y;
			Vector3 p3;
			if (attack)
			{
				p3 = target;
			}
			else
			{
				// The end point lies inside the rectangle, or is the attack target while this bee
				// is attacking.
				p3 = new Vector3(Random.value * w + mW, Random.value * h + mH, 0);
			}
			float midX = Mathf.Lerp(transform.position.x, p3.x, 0.5f);
			float distance = Vector3.Distance(transform.position, p3);
			// The control point sits halfway in x and is raised above the end point by a random
			// amount up to the distance travelled, capped at min.y. For example, end y = -2 and
			// distance 3 with random 0.5 gives -0.5, which becomes -1 if min.y is -1.
			float midY = Random.value * distance + p3.y;
			if (midY > _min.y)
				midY = _min.y;
			Vector3 p2 = new Vector3(midX, midY);
			if (debPoint && debPointInstans != null)
			{
				if (!debugControlPoint)
				{
					debugControlPoint = Instantiate(debPointInstans);
				}
				if (!debugEndPoint)
				{
					debugEndPoint = Instantiate(debPointInstans);
				}
				debugControlPoint.transform.position = p2;
				debugEndPoint.transform.position = p3;
			}
			// The curve always starts at the bee's current position.
			return new Vector3[] {transform.position, p2, p3};
		}
		
		IEnumerator TimeSting()
		{
			yield return new WaitForSeconds(timeSting);
			// If a touch already ended the attack, the timer does nothing and the bear is not
			// stung.
			if (thisAttack)
			{
				AttackStop();
				bear.Sting();
			}
		}
		
		IEnumerator WaitForTween (bool _attack = false)
		{
			coroutine = true;
			// With the defaults (1 and 2), any random draw below 0.5 is clamped up to 1, so half
			// of all pauses last exactly 1 s.
			float pause = Mathf.Clamp (Random.value * pauseBetweenMax, pauseBetweenMin, pauseBetweenMax);
			if (Random.value < stayAnimationRandom)
			{
				animator.SetBool("Stay", true);
			}
			yield return new WaitForSeconds (pause);
			coroutine = false;
			// After the pause, an attacking bee sets "Attack" and its animation's "StartAttack"
			// event starts the attack curve. Other bees start the next random curve directly.
			if (_attack)
			{
				if (thisAttack)
				{
					animator.SetBool("Attack", true);
				}
			}
			else
			{
				StartTween(speed);
			}
		}
		
		void AttackStop()
		{
			transform.parent = null;
			transform.rotation = new Quaternion(0, 0, 0, 0);
			thisAttack = false;
			playTween = true;
			StartTween(speed);
			GetComponent<Collider2D>().enabled = false;
			flip.enabled = true;
			// The shared flag is released only timeAttack seconds later, which spaces out attacks
			// between bees.
			StartCoroutine(TimeThisAttack());
			
			animator.SetBool("Attack", false);
			animator.SetBool("Ukus", false);
		}
		
		IEnumerator AttackEnable()
		{
			yield return new WaitForSeconds(timeForStartAttack);
			attackEnable = true;
		}

		IEnumerator TimeThisAttack()
		{
			yield return new WaitForSeconds(timeAttack);
			attack = false;
		}

		void OnDestroy()
		{
			if (touch != null)
			{
				touch.Touch -= OnTouch;
			}
			
			if (animator != null)
			{
				animator.GetComponent<ObjectController> ().AnimationEvent -= OnAnimationEvent;
			}
		}
	}
}
