/*
 * Main menu dialog that routes each button to a scene load, another dialog or a store page. The
 * info, rating and banner buttons go through the parent gate, whose delegate runs only after a
 * correct answer. The back button opens the exit confirmation instead of closing the menu, and the
 * mute toggle mirrors and flips the background music setting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Telravo;

namespace Forestry
{
		public class MainMenuGUIController : DialogWindowsController
		{
				public Toggle muteMainAudio;
		
				public List<GameObject> banners;
		
				protected override void Start ()
				{
						Singleton<BackButtonController>.Instance.DeterminateButton(ExitApplicationButton, gameObject, true);		

						muteMainAudio.isOn = AudioManager.backgroudAudioMute;
						muteMainAudio.onValueChanged.AddListener (delegate(bool arg0) {
								AudioManager.SwithBackGroundAudio ();
						});
				}
		
				public void ShowAchivsButton ()
				{
				}
		
				/// <summary>
				/// Autoplay is cleared before loading so levels run in normal play;
				/// NightForestController, for one, reads this flag.
				/// </summary>
				public void OnPlayButton ()
				{
						//Setttings game
						GlobalSettings.autoplay = false;
						//Load level
						Singleton<Loader>.Instance.LoadLevelAsync (GlobalSettings.map_level_name, true);
				}
		
				public void AutoPlayButton ()
				{
						Singleton<GameManager>.Instance.PlayAutoplay ();
				}
		
				public void InfoButton ()
				{
						// The menu hides itself only after the gate passes, so a failed gate
						// leaves the menu open.
						Singleton<GuiManager>.Instance.GetChildCheck (delegate {
								BackButton ();
								Singleton<GuiManager>.Instance.GetAboutMenu ();
						});
				}
		
				public void LocalizationButton ()
				{
						BackButton ();
						Singleton<GuiManager>.Instance.GetLocalizationMenu ();
				}
		
				public void StarsButton ()
				{
						Singleton<GuiManager>.Instance.GetChildCheck (delegate() {
								Singleton<GuiManager>.Instance.GetStarsMenu ();
						});
				}
		
				public void MoreButton ()
				{	
						Singleton<GuiManager>.Instance.GetMoreAnimals ();
				}
		
				public void ExitApplicationButton ()
				{
						Singleton<GuiManager>.Instance.GetModalExit ();
				}
		
				public void BannerDotsButton ()
				{
						string url = null;
			
						url = "https://play.google.com/store/apps/details?id=com.telravo.dots";
			
						if (url != null) {
								Singleton<GuiManager>.Instance.GetChildCheck (delegate {
										Application.OpenURL(url);
								});
						}
				}
				public void BannerFFButton ()
				{
						string url = null;
			
						url = "https://play.google.com/store/apps/details?id=com.telravo.forestfamily";
			
						if (url != null) {
								Singleton<GuiManager>.Instance.GetChildCheck (delegate {
										Application.OpenURL(url);
								});
						}
				}
		
				/// <summary>
				/// Formats the App Store address with a region path between the host and /app. For
				/// German and id 123 it ends in /de/app/id123. All three Chinese variants share
				/// /cn, and unlisted languages get no region path.
				/// </summary>
				string GetiOSAppURL (string id)
				{
						string tld;
			
						switch (LocalizationManager.location) {
								case SystemLanguage.Russian:
										tld = "/ru";
										break;
								case SystemLanguage.German:
										tld = "/de";
										break;
								case SystemLanguage.Spanish:
										tld = "/es";
										break;
								case SystemLanguage.French:
										tld = "/fr";
										break;
								case SystemLanguage.Japanese:
										tld = "/jp";
										break;
								case SystemLanguage.Portuguese:
										tld = "/pt";
										break;
								case SystemLanguage.Chinese:
								case SystemLanguage.ChineseSimplified:
								case SystemLanguage.ChineseTraditional:
										tld = "/cn";
										break;
								default:
										tld = string.Empty;
										break;
						}
			
						return string.Format("https://itunes.apple.com{1}/app/id{0}", id, tld);
				}
		}
}
