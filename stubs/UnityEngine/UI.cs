// Stand-in for the engine's UI and event types (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): plain state holders. A button's onClick and a toggle's
// onValueChanged are real events that the host invokes where a player would click.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	public abstract class UnityEventBase<TAction> where TAction : System.Delegate
	{
		protected readonly List<TAction> listeners = new List<TAction>();
		public void AddListener(TAction call) { listeners.Add(call); }
		public void RemoveListener(TAction call) { listeners.Remove(call); }
	}

	public class UnityEvent : UnityEventBase<UnityAction>
	{
		/// <summary>
		/// Only listeners added in code run here. Unity's Invoke also calls the persistent
		/// listeners set in the Inspector.
		/// </summary>
		public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
	}

	public class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 a) { foreach (var l in listeners.ToArray()) l(a); }
	}

	public class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
	{
		public void Invoke(T0 a, T1 b) { foreach (var l in listeners.ToArray()) l(a, b); }
	}

	public class UnityEvent<T0, T1, T2> : UnityEventBase<UnityAction<T0, T1, T2>>
	{
		public void Invoke(T0 a, T1 b, T2 c) { foreach (var l in listeners.ToArray()) l(a, b, c); }
	}

	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase<UnityAction<T0, T1, T2, T3>>
	{
		public void Invoke(T0 a, T1 b, T2 c, T3 d) { foreach (var l in listeners.ToArray()) l(a, b, c, d); }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize()
		{
			if (sprite != null)
			{
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool value;

		public bool isOn
		{
			get { return value; }
			set
			{
				if (this.value != value)
				{
					this.value = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	// No UI is laid out here, so no touch lands on a UI element.
	public class EventSystem : Behaviour
	{
		static EventSystem instance;

		/// <summary>
		/// With no event system present, this stub creates one on first read. Unity's
		/// EventSystem.current gives null in that case.
		/// </summary>
		public static EventSystem current
		{
			get
			{
				if (instance == null)
				{
					instance = new GameObject("EventSystem").AddComponent<EventSystem>();
				}
				return instance;
			}
		}

		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}
