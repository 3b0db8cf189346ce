/*
 * Language menu dialog; both back and the menu button hide it and open the main menu, replacing
 * the base back binding.
 */
using UnityEngine;
using UnityEngine.UI;
using Telravo;

namespace Forestry
{
		public class LanguageMenuGUIController : DialogWindowsController
		{
				protected override void Start ()
				{
						Singleton<BackButtonController>.Instance.DeterminateButton(MenuButton, gameObject, false);
				}
		
				public void MenuButton ()
				{
						BackButton ();
						Singleton<GuiManager>.Instance.GetMainMenu ();
				}
		}
}
