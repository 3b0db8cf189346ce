using System;
using System.Collections.Generic;
using Forestry;
using Telravo;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Forestry.Example
{
	/// <summary>
	/// The engine's part that the scene files and clips would play: what each scene holds when it
	/// loads, and the fade-in's end event. Prefabs and art are blank placeholders.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// What each scene holds, by scene name; put in when the scene loads.
		/// </summary>
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
		{
			{ GlobalSettings.loader_level_name, LoaderScene },
			{ GlobalSettings.main_menu_level_name, MainMenuScene },
		};

		static readonly HashSet<int> fadesPlayed = new HashSet<int>();

		/// <summary>
		/// The first scene: the Loader, the GlobalEventManager it listens on, the music, the button
		/// sounds and the languages, on one object that outlives the scene loads.
		/// </summary>
		public static Loader FirstScene()
		{
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				Action fill;
				if (scenes.TryGetValue(scene.name, out fill))
				{
					fill();
				}
			};
			var loader = new GameObject("Loader", typeof(GlobalEventManager)).AddComponent<Loader>();
			loader.fadeInPrefab = EngineHost.Prefab("FadeIn", typeof(AnimationEvent));
			loader.fadeOutPrefab = EngineHost.Prefab("FadeOut", typeof(Animator));
			var audio = loader.gameObject.AddComponent<AudioController>();
			audio.mainAudioSource = loader.gameObject.AddComponent<AudioSource>();
			audio.mainAudioSource.clip = Clip("music");
			var sounds = loader.gameObject.AddComponent<GUIAudioController>();
			sounds.clickAudioClip = Clip("click");
			sounds.levelDownAudioClipStart = Clip("level_down");
			sounds.screenshotAudioClip = Clip("screenshot");
			var localization = loader.gameObject.AddComponent<LocalizationManager>();
			localization.defaultLocation = SystemLanguage.English;
			localization.locations = new List<SystemLanguage> { SystemLanguage.English, SystemLanguage.Russian };
			return loader;
		}

		static AudioClip Clip(string name)
		{
			return AudioClip.Create(name, 44100, 1, 44100, false);
		}

		static void LoaderScene()
		{
			var manager = new GameObject("GameManager").AddComponent<GameManager>();
			manager.waiterPrefab = EngineHost.Prefab("Waiter", typeof(Canvas));
			manager.noInternetConnection = EngineHost.Prefab("NoInternet", typeof(Canvas));
		}

		static void MainMenuScene()
		{
			new GameObject("MainMenu", typeof(MainMenuController));
			new GameObject("Touch", typeof(TouchController));
			var menu = EngineHost.Prefab("MainMenuGUI", typeof(MainMenuGUIController));
			var mute = new GameObject("MuteToggle", typeof(Toggle));
			mute.transform.SetParent(menu.transform);
			menu.GetComponent<MainMenuGUIController>().muteMainAudio = mute.GetComponent<Toggle>();
			Gui().mainMenuPrefab = menu;
		}

		/// <summary>
		/// The scene's GUI canvas.
		/// </summary>
		public static GuiManager Gui()
		{
			var gui = UnityEngine.Object.FindObjectOfType<GuiManager>();
			return gui != null ? gui : new GameObject("GUI").AddComponent<GuiManager>();
		}

		/// <summary>
		/// Runs frames; a fade-in's clip takes half a second and then sends its end event.
		/// </summary>
		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += 1f / 60f)
			{
				EngineHost.Step();
				foreach (var fade in UnityEngine.Object.FindObjectsOfType<AnimationEvent>())
				{
					if (fade.name == "FadeIn(Clone)" && fadesPlayed.Add(fade.GetInstanceID()))
					{
						EngineHost.Run(0.5f);
						fade.SendMessage("SendFadeInCompleteEvent");
					}
				}
			}
		}
	}
}
