/*
 * Tests the main menu and its screens: buttons behind the parental check, the back key, the music
 * toggle kept across a restart, and language switching. Open runs 0.1 s and returns the last
 * object of the type found, or null when there is none, so a screen opened by a button can be
 * fetched once it has appeared. Back presses Escape and runs the same 0.1 s. Game.Answer completes
 * a ChildCheck, and with false as its second argument gives a wrong answer.
 */
using Forestry.Example;
using Telravo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Forestry.Tests
{
	public class MenuTests : HostTest
	{
		static T Open<T>() where T : Object
		{
			Host.Run(0.1f);
			var all = Object.FindObjectsOfType<T>();
			return all.Length == 0 ? null : all[all.Length - 1];
		}

		static void Back()
		{
			EngineHost.PressKey(KeyCode.Escape);
			Host.Run(0.1f);
		}

		[Fact]
		public void TheMainMenuButtonsOpenTheirScreens()
		{
			Game.Start();
			var menu = Object.FindObjectOfType<MainMenuGUIController>();

			// Info opens the parental check first, and the about screen exists only after it is
			// answered.
			menu.InfoButton();
			Assert.Null(Open<AboutController>());
			Game.Answer(Object.FindObjectOfType<ChildCheck>());
			var about = Object.FindObjectOfType<AboutController>();
			Assert.Equal("2.3.5.134", about.versionText.text);
			// Site, store and quit actions are checked through the entries they add to
			// EngineHost.log.
			about.SiteButton();
			Assert.Contains("Application.OpenURL http://studio-site.example", EngineHost.log);

			menu.StarsButton();
			Game.Answer(Open<ChildCheck>());
			Open<RateUpController>().RateUpButton();
			Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.ingamestudio.forestry", EngineHost.log);

			menu.MoreButton();
			Game.Answer(Open<ChildCheck>());
			Assert.Equal("$2.99", Open<MoreAnimalsGUIController>().price.text);

			menu.BannerFFButton();
			Game.Answer(Open<ChildCheck>());
			Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=com.telravo.forestfamily", EngineHost.log);

			menu.ExitApplicationButton();
			Open<ExitGameController>().ExitGameButton();
			Assert.Contains("Application.Quit", EngineHost.log);

			// Play from the menu fades in, clears autoplay and, with the map made available, loads
			// the map.
			Game.Scene(GlobalSettings.map_level_name, null, true);
			GlobalSettings.autoplay = true;
			menu.OnPlayButton();
			Assert.NotNull(GameObject.Find("FadeIn(Clone)"));
			Host.Run(2f);
			Assert.Equal(GlobalSettings.map_level_name, SceneManager.GetActiveScene().name);
			Assert.False(GlobalSettings.autoplay);
		}

		[Fact]
		public void AutoplayStartsTheFirstLevel()
		{
			Game.Start();
			Game.Scene("Fruit");
			Object.FindObjectOfType<MainMenuGUIController>().AutoPlayButton();
			Host.Run(2f);
			Assert.True(GlobalSettings.autoplay);
			Assert.Equal("Fruit", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void TheParentalCheckRunsItsActionOnlyOnTheRightSum()
		{
			Game.Start();
			int runs = 0;
			// The action only counts its runs. The question has the form of one digit plus one
			// digit.
			GuiManager.Instance.GetChildCheck(() => runs++);
			var check = Object.FindObjectOfType<ChildCheck>();
			string first = check.question.text;
			Assert.Matches(@"^\d\+\d$", first);

			// A wrong answer runs nothing, leaves the stars text empty and keeps the check open.
			Game.Answer(check, false);
			Assert.Equal(0, runs);
			Assert.Equal(string.Empty, check.stars.text);
			Assert.False(check.GetComponent<Animator>().GetBool("Hide"));

			Game.Answer(check);
			Assert.Equal(1, runs);
			Assert.True(check.GetComponent<Animator>().GetBool("Hide"));
		}

		[Fact]
		public void TheBackKeyCallsTheLatestScreensAction()
		{
			Game.Start();
			// On the menu the first back opens the exit window and the second hides it. A third
			// opens another, so two exit controllers exist at once.
			Back();
			var exit = Object.FindObjectOfType<ExitGameController>();
			Assert.NotNull(exit);
			Back();
			Assert.True(exit.GetComponent<Animator>().GetBool("Hide"));
			Back();
			Assert.Equal(2, Object.FindObjectsOfType<ExitGameController>().Length);

			var menu = Object.FindObjectOfType<MainMenuGUIController>();
			// Back from the language menu hides it and leaves a second main menu alongside the
			// first.
			menu.LocalizationButton();
			var languages = Open<LanguageMenuGUIController>();
			Back();
			Assert.True(languages.GetComponent<Animator>().GetBool("Hide"));
			Assert.Equal(2, Object.FindObjectsOfType<MainMenuGUIController>().Length);
		}

		[Fact]
		public void TheMusicMuteIsKeptAndTheMusicFollows()
		{
			Game.Start();
			var music = AudioController.Instance.mainAudioSource;
			Assert.True(music.isPlaying);
			// Turning the toggle on mutes the music at once. The setting survives Restart, which
			// clears memory but keeps the save folder.
			Object.FindObjectOfType<MainMenuGUIController>().muteMainAudio.isOn = true;
			Assert.True(music.mute);

			Restart();
			Game.Start();
			var toggle = Object.FindObjectOfType<MainMenuGUIController>().muteMainAudio;
			Assert.True(toggle.isOn);
			Assert.True(AudioController.Instance.mainAudioSource.mute);
			toggle.isOn = false;
			Assert.False(AudioController.Instance.mainAudioSource.mute);
		}

		[Fact]
		public void AChosenLanguageRepaintsTextsAndSprites()
		{
			Game.Start();
			// Both sprites are named Menu_play and are stored under their textures' names. After
			// the switch, both the image and the sign hold the Russian one.
			var english = Sprite.Create(new Texture2D(4, 4) { name = "English_Menu" }, new Rect(0, 0, 4, 4), Vector2.zero);
			english.name = "Menu_play";
			var russian = Sprite.Create(new Texture2D(8, 4) { name = "Russian_Menu" }, new Rect(0, 0, 8, 4), Vector2.zero);
			russian.name = "Menu_play";
			EngineHost.resources["English_Menu"] = new Object[] { english };
			EngineHost.resources["Russian_Menu"] = new Object[] { russian };
			var title = EngineHost.Prefab("Title", typeof(Text), typeof(LocalizationText));
			// Menu@play is a tag that LocalizationText replaces with the text for the current
			// language.
			title.GetComponent<Text>().text = "Menu@play";
			var image = EngineHost.Prefab("Image", typeof(Image), typeof(LocalizationUIImages));
			image.GetComponent<Image>().sprite = english;
			var sign = EngineHost.Prefab("Sign", typeof(SpriteRenderer), typeof(LocalizationSprite));
			sign.GetComponent<SpriteRenderer>().sprite = english;
			foreach (var go in new[] { title, image, sign })
			{
				// All three localized objects are placed under the GuiManager before the language
				// menu opens.
				go.transform.SetParent(GuiManager.Instance.transform);
			}
			Object.FindObjectOfType<MainMenuGUIController>().LocalizationButton();
			var panels = Open<LanguageMenuGUIController>().GetComponentsInChildren<LanguageCheckPanel>();
			Assert.Equal("Play", title.GetComponent<Text>().text);
			Assert.Same(english, image.GetComponent<Image>().sprite);
			Assert.True(panels[0].check.activeSelf);

			// Choosing the second panel sets the language to Russian. The image also takes the new
			// sprite's 8 by 4 size.
			panels[1].SetLocationButton();
			Host.Run(0.1f);
			Assert.Equal(SystemLanguage.Russian, LocalizationManager.location);
			Assert.Equal("Играть", title.GetComponent<Text>().text);
			Assert.Same(russian, image.GetComponent<Image>().sprite);
			Assert.Equal(new Vector2(8, 4), image.GetComponent<Image>().rectTransform.sizeDelta);
			Assert.Same(russian, sign.GetComponent<SpriteRenderer>().sprite);
			Assert.False(panels[0].check.activeSelf);
			Assert.True(panels[1].check.activeSelf);

			// An unknown key and a tag without an @ return fixed marker strings.
			Assert.Equal("? NotFound", LocalizationManager.Instance.GetTextByTag("Menu@nothing"));
			Assert.Equal("?unsuported", LocalizationManager.Instance.GetTextByTag("Menu"));
		}
	}
}
