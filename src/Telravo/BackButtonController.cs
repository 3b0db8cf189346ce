using System.Collections.Generic;
using UnityEngine;

namespace Telravo
{
	/// <summary>
	/// The back key calls the latest registered action whose owner still exists. A registration
	/// made with stay is kept after its call; the others are used once.
	/// </summary>
	public class BackButtonController : Singleton<BackButtonController>
	{
		class Button
		{
			public Delegates.Action callback;
			public GameObject owner;
			public bool stay;
		}

		private List<Button> buttons = new List<Button>();

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			TouchController.OnBackButton += OnBackButton;
		}

		void OnDestroy()
		{
			TouchController.OnBackButton -= OnBackButton;
		}

		public void DeterminateButton(Delegates.Action callback, GameObject owner, bool stay)
		{
			buttons.Add(new Button { callback = callback, owner = owner, stay = stay });
		}

		/// <summary>
		/// Removes the owner's latest registration.
		/// </summary>
		public void DeleteButton(GameObject owner)
		{
			int index = buttons.FindLastIndex(b => b.owner == owner);
			if (index >= 0)
			{
				buttons.RemoveAt(index);
			}
		}

		void OnBackButton()
		{
			buttons.RemoveAll(b => b.owner == null);
			if (buttons.Count == 0)
			{
				return;
			}
			Button last = buttons[buttons.Count - 1];
			if (!last.stay)
			{
				buttons.Remove(last);
			}
			last.callback();
		}
	}
}
