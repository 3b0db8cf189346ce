/*
 * Each touch from the sibling TouchDispatcher fires the named animator trigger, unless touches are
 * disabled or that state is already playing on the base layer. The handler is unsubscribed on
 * destroy.
 */
using UnityEngine;

namespace Forestry.Scenes
{
	public class AnimatorController : MonoBehaviour
	{
		public bool touchEnb;
		public string touchAnimState;
		Animator animator;
		TouchDispatcher touch;

		void Start()
		{
			animator = GetComponent<Animator>();
			touch = GetComponent<TouchDispatcher>();
			touch.Touch += OnTouch;
		}

		void OnTouch()
		{
			if (!touchEnb)
			{
				return;
			}
			if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base." + touchAnimState))
			{
				return;
			}
			animator.SetTrigger(touchAnimState);
		}

		void OnDestroy()
		{
			if (touch != null)
			{
				touch.Touch -= OnTouch;
			}
		}
	}
}
