/*
 * Sets up the main menu scene on start: the music plays, the menu dialog opens, the loader's
 * fade-out starts, and screen sleep returns to the system setting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Telravo;

namespace Forestry
{
		public class MainMenuController : MonoBehaviour
		{
				void Start ()
				{
						Singleton<AudioController>.Instance.PlayMainAudio ();
						Singleton<GuiManager>.Instance.GetMainMenu ();
						Singleton<Loader>.Instance.FadeOutStart();
						Singleton<TimeManager>.Instance.SetSleepTimeOut (SleepTimeout.SystemSetting);
				}
		}
}
