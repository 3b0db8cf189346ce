/*
 * End-of-game dialog offering more animals, a return to the main menu, or rating; rating opens
 * only after the parent gate passes.
 */
using UnityEngine;
using UnityEngine.UI;
using Telravo;

namespace Forestry
{
		public class EndGameGUIController : DialogWindowsController
		{
				public void MoreAnimalsButton ()
				{
						Singleton<GuiManager>.Instance.GetMoreAnimals ();
						BackButton ();
				}
	 
				public void MenuButton ()
				{
						Singleton<Loader>.Instance.LoadLevelAsync (GlobalSettings.main_menu_level_name, true);
				}
	
				public void RateUpButton ()
				{
						Singleton<GuiManager>.Instance.GetChildCheck (delegate() {
								Singleton<GuiManager>.Instance.GetStarsMenu ();
								BackButton ();
						});
				}
		}
}
