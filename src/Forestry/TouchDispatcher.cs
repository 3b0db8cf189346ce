using Telravo;
using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// Hands the touches of its object to the scene's scripts: Touch and TouchTarget on a press,
	/// TouchUp on the release that follows, wherever the finger is then.
	/// </summary>
	public class TouchDispatcher : MonoBehaviour, ITouch2D
	{
		public delegate void Messager();
		public delegate void MessagerTarget(Transform target);

		public event Messager Touch;
		public event Messager TouchUp;
		public event MessagerTarget TouchTarget;

		private bool pressed;

		void OnEnable()
		{
			TouchController.OnTouchUp += OnRelease;
		}

		void OnDisable()
		{
			TouchController.OnTouchUp -= OnRelease;
		}

		/// <summary>
		/// A press on the object, from the player or the bot.
		/// </summary>
		public void OnTouch()
		{
			pressed = true;
			if (Touch != null)
			{
				Touch();
			}
			if (TouchTarget != null)
			{
				TouchTarget(transform);
			}
		}

		void OnRelease(Vector2 input)
		{
			if (!pressed)
			{
				return;
			}
			pressed = false;
			if (TouchUp != null)
			{
				TouchUp();
			}
		}

		public void OnTouchBegin(Vector2 inputPos)
		{
			OnTouch();
		}

		public void OnTouchEnded(Vector2 inputPos)
		{
		}

		public GameObject GetObject()
		{
			return gameObject;
		}
	}
}
