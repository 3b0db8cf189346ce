/*
 * Drives the bear in the beehive scene by feeding touches and animation events from components on
 * the same object into its animator, while bees call Sting and the hive calls Joy. The first touch
 * triggers the jump and sets jump, which every bee checks before starting an attack. Sting clears
 * jump so that another touch can jump again. After Joy has run, touches only play a tap reaction.
 * Animation events add honey, start the bee swarm once, and choose when to play the rarer idle.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class Bear_BeeHiveController : MonoBehaviour 
	{	
		public BeeHive_Controller beehive;
		public HoneyController honey;
		public GameObject bearCollider;
		public CircleCollider2D yleyCollider;
		/// <summary>
		/// How many "IdleRandome" events must pass before the alternate idle plays.
		/// </summary>
		public int Idle2 = 5;
		/// <summary>
		/// Read by RandomBezierController: bees only begin an attack while this is true.
		/// </summary>
		[System.NonSerialized]public bool jump;
		/// <summary>
		/// Once set by Joy it is never cleared here, so touches stay in tap mode for the rest of
		/// the scene.
		/// </summary>
		[System.NonSerialized]public bool joy;
		private Animator animator;
		private bool creatBee;
		private int IdleCount;
		private Help help;
		private TouchDispatcher touch;
		private ObjectController objContr;
		
		void Start () 
		{
			help = FindObjectOfType<Help> ();
			animator = GetComponent<Animator> ();
			touch = GetComponent<TouchDispatcher> ();
			touch.Touch += OnTouch;

			objContr = GetComponent<ObjectController> ();
			objContr.AnimationEvent += OnAnimationEvent;
			
			help.RegisterHelp("Jump", true, false, false);
		}

		void OnAnimationEvent(string param)
		{
			if (param == "AddHoney")
			{
				honey.AddHoney();
				return; 
			}

			if (param == "CreatBee")
			{
				// The guard means the hive's CreatBee is started at most once in this component's
				// lifetime, even if the animation loops.
				if (creatBee)
					return;
				beehive.CreatBee();
				creatBee = true;
				return; 
			}

			if (param == "IdleRandome")
			{
				// Counter trace with Idle2 = 5: events one to six raise IdleCount from 0 to 6, and
				// the seventh sees 6 > 5, fires "Idle2" and resets the count, so the alternate
				// idle plays on every seventh event.
				if (IdleCount > Idle2)
				{
					animator.SetTrigger("Idle2");
					IdleCount = 0;
				}
				else
				{
					IdleCount++;
				}
				return; 
			}

			if (param == "End")
			{
				animator.SetTrigger("End");
				return; 
			}
			// Any other event name only logs a warning.
			Debug.LogWarning(param + " не поддерживается");
		}

		void OnTouch()
		{
			if (joy)
			{
				// Tap fires only when neither the joy nor the tap state is playing on layer 0, so
				// fast repeated touches do not queue triggers.
				if (!AnimationController.CurrentAnimation(animator, "Bear_joy", 0)
					 && !AnimationController.CurrentAnimation(animator, "bear_tap", 0))
				{
					animator.SetTrigger("Tap");
				}
				return;
			}

			// jump stays true until Sting or Joy clears it, so touches while the bear hangs are
			// ignored.
			if (jump)
				return;
			animator.SetTrigger("Jump");
			help.Break(string.Empty);
			jump = true;
		}
		
		public void Sting()
		{
			// In autoplay the bear is never knocked down: jump stays set and LetGo is not
			// triggered.
			if (GlobalSettings.autoplay)
			{
				return;
			}
			
			animator.SetTrigger("LetGo");
			jump = false;
			help.RegisterHelp("Attack", false, true, false);
		}

		public void Joy()
		{
			animator.SetTrigger("Joy");
			jump = false;
			joy = true;
			// Disabling this collider after Joy stops anything from entering it.
			yleyCollider.enabled = false;
		}

		void OnDestroy()
		{
			if (touch != null)
			{
				touch.Touch -= OnTouch;
			}

			if (objContr != null)
			{
				objContr.AnimationEvent -= OnAnimationEvent;
			}
		}
	}
}
