using System;
using UnityEngine;
using Telravo;

namespace Forestry
{
		/// <summary>
		/// Receives animation clip events and touch input and forwards them as game events or
		/// animator triggers.
		/// </summary>
		[RequireComponent(typeof(Animator))]
		public class AnimationEvent : MonoBehaviour, ITouch2D, ITouchObject
		{
				public bool use_tap = false;

				private Animator animator;

				void Awake()
				{
						animator = GetComponent <Animator>();
				}

				//--------------------------------------
				// The Main Intro End
				//--------------------------------------
				void SendIntroEndEvent()
				{
						Singleton<GlobalEventManager>.Instance.QueueEvent(new IntroEnd());
				}

				// The fade-in has covered the screen
				void SendFadeInCompleteEvent()
				{
						Singleton<GlobalEventManager>.Instance.QueueEvent(new OnFadeInComplete());
				}

				public void SendGameCustomEvent (string arg)
				{
						Singleton<GameEventManager>.Instance.QueueEvent(new GameCustomEvent(arg, gameObject));
				}

				/// <summary>
				/// param is "Trigger,chance", for example "Blink,0.3" fires Blink about 30% of the
				/// time; chance is read with a decimal point in any culture, and a missing comma throws.
				/// </summary>
				private void SendRandomeAnimation(string param)
				{
						string[] parts = param.Split(',');
						float falue = float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
		
						if (UnityEngine.Random.value < falue) {							
								animator.SetTrigger(parts[0]);
						}
				}

				public void OnTouchBegin(Vector2 inputPos)
				{	
						// Tapping animates only when use_tap is enabled in the inspector.
						if (use_tap) {
								animator.SetTrigger("Tap");
						}
				}

				public void OnTouchEnded (Vector2 inputPos)
				{
						
				}

				public void PlayAudio(string AudioName)
				{

				}

				public GameObject GetObject()
				{
						return gameObject;
				}
		}
}
