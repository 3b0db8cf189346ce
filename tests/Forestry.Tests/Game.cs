using System;
using System.Linq;
using Forestry.Example;
using Telravo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Forestry.Tests
{
	/// <summary>
	/// The scenes' contents beyond the start's: the persistent services, the GUI prefabs, the
	/// additive game scene and the level scenes, as blank placeholders.
	/// </summary>
	public static class Game
	{
		static readonly Action mainMenu = Host.scenes[GlobalSettings.main_menu_level_name];

		/// <summary>
		/// A child, built out of the scene and then put under its parent.
		/// </summary>
		public static GameObject Child(GameObject parent, string name, params Type[] components)
		{
			var go = EngineHost.Prefab(name, components);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static T Part<T>(GameObject parent, string name) where T : Component
		{
			return Child(parent, name, typeof(T)).GetComponent<T>();
		}

		/// <summary>
		/// The game started to its main menu, with the persistent services of the first scene.
		/// </summary>
		public static GameManager Start()
		{
			Host.FirstScene();
			Host.scenes[GlobalSettings.main_menu_level_name] = mainMenu + Menus;
			Host.scenes[GlobalSettings.appitive_game_level_name] = GameScene;
			Host.Run(6f);
			return GameManager.Instance;
		}

		/// <summary>
		/// A level scene: LevelController, its touches and effects, and what fill puts in.
		/// </summary>
		public static void Scene(string level, Action fill = null, bool map = false)
		{
			Host.scenes[level] = () =>
			{
				new GameObject("LevelController").AddComponent<LevelController>().mapGui = map;
				new GameObject("Touch", typeof(TouchController));
				new GameObject("FX").AddComponent<FXController>().completeFxPrefab = EngineHost.Prefab("CompleteFx", typeof(ParticleSystem));
				fill?.Invoke();
			};
		}

		public static void Play(string level, Action fill = null, bool map = false)
		{
			Scene(level, fill, map);
			GameManager.Instance.StartLevel(level);
			Host.Run(2f);
		}

		/// <summary>
		/// Answers the parental check as a parent would.
		/// </summary>
		public static void Answer(ChildCheck check, bool right = true)
		{
			var digits = check.question.text.Split('+');
			int sum = int.Parse(digits[0]) + int.Parse(digits[1]) + (right ? 0 : 1);
			foreach (var c in sum.ToString())
			{
				check.CalkButton(c.ToString());
			}
			Host.Run(0.6f);
		}

		/// <summary>
		/// The GUI prefabs that every GUI canvas holds.
		/// </summary>
		static void Menus()
		{
			var gui = Host.Gui();
			gui.childCheckPrefab = EngineHost.Prefab("ChildCheck", typeof(ChildCheck)).GetComponent<ChildCheck>();
			gui.childCheckPrefab.question = Part<Text>(gui.childCheckPrefab.gameObject, "Question");
			gui.childCheckPrefab.stars = Part<Text>(gui.childCheckPrefab.gameObject, "Stars");
			var about = EngineHost.Prefab("About", typeof(AboutController));
			about.GetComponent<AboutController>().versionText = Part<Text>(about, "Version");
			gui.aboutPrefab = about;
			var languages = EngineHost.Prefab("Languages", typeof(LanguageMenuGUIController));
			foreach (var language in new[] { SystemLanguage.English, SystemLanguage.Russian })
			{
				var panel = Part<LanguageCheckPanel>(languages, language.ToString());
				panel.language = language;
				panel.check = Child(panel.gameObject, "Check");
			}
			gui.localizationPrefab = languages;
			var more = EngineHost.Prefab("MoreAnimals", typeof(MoreAnimalsGUIController));
			var shop = more.GetComponent<MoreAnimalsGUIController>();
			shop.buttons = Child(more, "Buttons", typeof(Button));
			shop.success = Child(more, "Success");
			shop.restoreButton = Child(more, "Restore", typeof(Button));
			shop.price = Part<Text>(more, "Price");
			gui.moreAnimalsPrefab = more;
			gui.starsMenuPrefab = EngineHost.Prefab("RateUp", typeof(RateUpController));
			gui.mExit = EngineHost.Prefab("Exit", typeof(ExitGameController));
			gui.mNoInternet = EngineHost.Prefab("NoInternet", typeof(DialogWindowsController));
			gui.waiterPrefab = EngineHost.Prefab("Waiter");
			gui.waiterFullscreenPrefab = EngineHost.Prefab("WaiterFullscreen");
		}

		/// <summary>
		/// The additive scene of every level: the in-game GUI and the exit.
		/// </summary>
		static void GameScene()
		{
			Menus();
			var gui = Host.Gui();
			var game = EngineHost.Prefab("GameGUI", typeof(GameGUIController), typeof(Animator));
			var controls = game.GetComponent<GameGUIController>();
			controls.muteToggle = Part<Toggle>(game, "Mute");
			controls.pausePanel = Child(game, "Pause");
			controls.continueButtons = Child(game, "Continue", typeof(Button));
			controls.raycastBlock = Child(game, "RaycastBlock");
			gui.gameGuiPrefab = game;
			gui.mapGuiPrefab = EngineHost.Prefab("MapGUI");
			var levelDown = EngineHost.Prefab("LevelDown", typeof(LevelDownController), typeof(AnimationEvent));
			levelDown.GetComponent<LevelDownController>().levelDownGraphics = Part<Animator>(levelDown, "Graphics");
			gui.levelDownPrefab = levelDown;
			gui.endGamePrefab = EngineHost.Prefab("EndGame", typeof(EndGameGUIController));
			gui.endFreeGamePrefab = EngineHost.Prefab("EndFreeGame", typeof(EndGameGUIController));
			var share = EngineHost.Prefab("ShareScreenShot", typeof(ShareScreenShotGui));
			share.GetComponent<ShareScreenShotGui>().scrennContent = Part<Image>(share, "Content");
			gui.shareScreenShotPrefab = share;
			new GameObject("Exit", typeof(ExitScene));
		}

		// ---- the level scenes' parts

		public static GameObject Put(string name, Vector3 at, params Type[] components)
		{
			var go = new GameObject(name, components);
			go.transform.position = at;
			return go;
		}

		public static GameObject Put(string name, float x, float y, params Type[] components)
		{
			return Put(name, new Vector3(x, y, 0), components);
		}

		/// <summary>
		/// An animal or thing that takes taps and the clips' events.
		/// </summary>
		public static GameObject Actor(string name, Vector3 at, Type controller)
		{
			return Put(name, at, typeof(Animator), typeof(BoxCollider2D), typeof(TouchDispatcher), typeof(ObjectController), controller);
		}

		/// <summary>
		/// The level's hints: a blank bubble and the named contexts.
		/// </summary>
		public static Help Hints(params string[] names)
		{
			var help = new GameObject("Help").AddComponent<Help>();
			help.targetTransform = help.transform;
			help.helpPrefab = EngineHost.Prefab("Bubble", typeof(Animator), typeof(TouchDispatcher), typeof(BubleController));
			var bubble = help.helpPrefab.GetComponent<BubleController>();
			bubble.touch = bubble.GetComponent<TouchDispatcher>();
			bubble.context = bubble.transform;
			help.context = names.Select(n => new Help.HelpContext { name = n, prefab = EngineHost.Prefab(n) }).ToArray();
			return help;
		}

		/// <summary>
		/// A clip's event, through the ObjectController on the clip's object.
		/// </summary>
		public static void Clip(GameObject go, string e)
		{
			go.SendMessage("SetAnimationEvent", e);
		}

		public static void Clip(Component target, string e)
		{
			Clip(target.gameObject, e);
		}

		/// <summary>
		/// Whether the trigger is set; the animator's transition takes it.
		/// </summary>
		public static bool Fired(GameObject go, string trigger)
		{
			var animator = go.GetComponent<Animator>();
			bool set = animator.GetBool(trigger);
			animator.ResetTrigger(trigger);
			return set;
		}

		/// <summary>
		/// One finger: the phase at the first point, then moves through the others, a frame each.
		/// </summary>
		public static void Finger(TouchPhase phase, params Vector3[] points)
		{
			foreach (var p in points)
			{
				EngineHost.Touch(phase, Camera.main.WorldToScreenPoint(p));
				EngineHost.Step();
				phase = TouchPhase.Moved;
			}
		}

		/// <summary>
		/// The level's end, where the last clip (on clipOwner) calls ObjectController.CallExitScene:
		/// the level is saved as solved.
		/// </summary>
		public static void End(string level, GameObject clipOwner = null)
		{
			if (clipOwner != null)
			{
				clipOwner.SendMessage("CallExitScene");
			}
			Host.Run(2.1f);
			Assert.True(GameManager.Instance.CheckLevelIsComplete(level));
		}
	}
}
