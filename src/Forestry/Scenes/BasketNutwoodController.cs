/*
 * Plays the basket's Tap animation when the basket or the dam collider is touched. This happens
 * only while the Animator is in its default state, so taps during the animation are ignored.
 */
using UnityEngine;

namespace Forestry.Scenes
{
		public class BasketNutwoodController : MonoBehaviour
		{
				public GameObject damCollider;
				private Animator animator;
				private TouchDispatcher touch;

				void Start ()
				{
						touch = GetComponent<TouchDispatcher> ();
						touch.Touch += OnTouch;

						damCollider.GetComponent<TouchDispatcher> ().Touch += OnTouch;

						animator = GetComponent<Animator> ();
				}

				private void OnTouch ()
				{
						if (animator.GetCurrentAnimatorStateInfo (0).IsName ("Base.New State")) {
								animator.SetTrigger ("Tap");
						}
				}

				void OnDestroy ()
				{
						if (touch != null) {
								touch.Touch -= OnTouch;
						}
						if (damCollider != null) {
								damCollider.GetComponent<TouchDispatcher> ().Touch -= OnTouch;
						}
				}
		}
}
