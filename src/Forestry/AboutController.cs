/*
 * Drives the about dialog: on wake it fills the version label from the Android bundle version and
 * code, and the back button returns to the main menu. The site button opens a web page chosen by
 * the current localization.
 */
using UnityEngine;
using UnityEngine.UI;
using Telravo;

namespace Forestry
{
		[RequireComponent(typeof(Animator))]
		public class AboutController : DialogWindowsController
		{
				public Text versionText;
				public GameObject playGameButton;
				public GameObject gameCenterButton;
		
				protected override void Start ()
				{
						// Overrides the base binding so back also reopens the main menu instead of
						// only hiding this window.
						Singleton<BackButtonController>.Instance.DeterminateButton(MenuButton, gameObject, false);
				}

				public void SocialButton (string url)
				{
						Debug.Log("Open URL " + url);
						Application.OpenURL(url);
				}
		
				void Awake ()
				{
						if (versionText != null) {
								string versionByBundleAndroid = CurrentBundleVersionAndroid.version;
								// Joins version and code with a dot, so version 1.2 with code 7
								// shows as 1.2.7.
								versionByBundleAndroid = versionByBundleAndroid + '.' + CurrentBundleVersionAndroid.versionCode;
								versionText.text = versionByBundleAndroid;
						}
				}
				
				public void ShareButton ()
				{
				}

				public void MenuButton ()
				{
						BackButton();
						Singleton<GuiManager>.Instance.GetMainMenu();
				}
		
				public void SiteButton ()
				{
						SystemLanguage location = LocalizationManager.location;
			
						// Russian localization gets its own site address; every other language
						// gets the default one.
						if (location == SystemLanguage.Russian) {
								SocialButton("http://ru.studio-site.example");
						} else {
								SocialButton("http://studio-site.example");
						}
			
				}
		}
}
