/*
 * Exercises what happens inside a level: pausing, repeating or leaving a level, screenshots,
 * hints, the scripted bot, replayed recordings and named sounds. Each test builds a small scene,
 * drives it through the controllers and through simulated time with Host.Run and EngineHost, and
 * then asserts on animator flags, scene names, found objects and the captured log. Because every
 * test inherits HostTest, it starts from an empty world and its own save folder, and Dispose fails
 * it if any script message threw. Level is passed to Game.Play as the scene builder. Bubble then
 * finds the hint bubble by its clone name.
 */
using System.Collections.Generic;
using System.Globalization;
using Forestry.Example;
using Telravo;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Forestry.Tests
{
	public class InGameTests : HostTest
	{
		/// <summary>
		/// Returns the first GameGUIController in the scene: the level controls that the pause and
		/// navigation tests call directly.
		/// </summary>
		static GameGUIController Controls()
		{
			return Object.FindObjectOfType<GameGUIController>();
		}

		/// <summary>
		/// A tree that animates on a tap, and the hint bubble with its contexts.
		/// </summary>
		static void Level()
		{
			// The tree and the bubble carry 2D colliders and the bird does not, so the bird's Tap
			// flag is reached only through the bot script in the bot test.
			var tree = new GameObject("Tree", typeof(Animator), typeof(TouchDispatcher), typeof(BoxCollider2D));
			tree.AddComponent<ObjectController>().overrideTapAnimation = true;
			var bird = new GameObject("Bird", typeof(Animator), typeof(TouchDispatcher));
			bird.AddComponent<ObjectController>().overrideTapAnimation = true;
			// The bubble is a prefab that Help instantiates, which is why it is later found as
			// "Bubble(Clone)". Its touch and context fields are wired by hand to its own
			// TouchDispatcher and a Context child.
			var bubble = EngineHost.Prefab("Bubble", typeof(Animator), typeof(TouchDispatcher), typeof(BoxCollider2D), typeof(BubleController));
			bubble.GetComponent<BubleController>().touch = bubble.GetComponent<TouchDispatcher>();
			bubble.GetComponent<BubleController>().context = Game.Child(bubble, "Context").transform;
			var help = new GameObject("Help").AddComponent<Help>();
			help.targetTransform = new GameObject("HintTarget").transform;
			help.targetTransform.position = new Vector3(-4, 2, 0);
			help.helpPrefab = bubble;
			// "seed" keeps the default deleting value and "water" sets it to false. The hint test
			// relies on this when a tap on the water bubble leaves its End flag unset.
			help.context = new[]
			{
				new Help.HelpContext { name = "seed", prefab = EngineHost.Prefab("SeedHint") },
				new Help.HelpContext { name = "water", prefab = EngineHost.Prefab("WaterHint"), deleting = false }
			};
			// The clip is 22050 samples at 44100 Hz, so it lasts 0.5 s, which is why the sound
			// test waits 0.6 s before expecting its one-shot object to be gone.
			var sounds = new GameObject("Sounds").AddComponent<AudioClipManager>();
			sounds.clips = new[] { new AudioClipManager.NamedClip { name = "tap", clip = AudioClip.Create("tap", 22050, 1, 44100, false), volume = 0.5f } };
		}

		static GameObject Bubble()
		{
			// Returns null while no bubble exists, which the tests use both before a hint's delay
			// has passed and after the bubble is destroyed.
			return GameObject.Find("Bubble(Clone)");
		}

		[Fact]
		public void PauseStopsTimeAndSoundsAndTheBackKeyContinues()
		{
			Game.Start();
			Game.Play("Fruit", Level);
			Assert.True(GameObject.Find("FadeOut(Clone)").GetComponent<Animator>().GetBool("Show"));
			var controls = Controls();
			var paused = new List<bool>();
			// A listener that adds another during delivery leaves the rest delivered.
			GameEventManager.Instance.AddListener<OnPause>(e => GameEventManager.Instance.AddListener<OnPause>(x => { }, controls.gameObject), controls.gameObject);
			// Records each OnPause flag in order. The listener above is registered first, so this
			// one shows that delivery continues after a listener is added mid-event.
			GameEventManager.Instance.AddListener<OnPause>(e => paused.Add(e.on), controls.gameObject);
			// A source on a scene object other than the main music, so the test can tell paused
			// sounds, which mute, from the music, which does not.
			var birdsong = GameObject.Find("Bird").AddComponent<AudioSource>();

			controls.Pause();
			Host.Run(0.1f);
			Assert.Equal(0, Time.timeScale);
			Assert.True(birdsong.mute);
			Assert.False(AudioController.Instance.mainAudioSource.mute);
			Assert.True(controls.raycastBlock.activeSelf);
			Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
			Assert.Equal(new[] { true }, paused);

			// The back key while paused resumes the game: time runs at 1, sounds unmute, the
			// screen is kept awake and the controls animate hidden.
			EngineHost.PressKey(KeyCode.Escape);
			Host.Run(0.1f);
			Assert.Equal(1, Time.timeScale);
			Assert.False(birdsong.mute);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			Assert.True(controls.GetComponent<Animator>().GetBool("Hide"));

			// These steps give Pause → true, Continue → false, then Escape → true. Together with
			// the first pair that makes five events, and it shows that the back key pauses while
			// the game is running.
			controls.Pause();
			controls.ContinueButton();
			EngineHost.PressKey(KeyCode.Escape);
			Host.Run(0.1f);
			Assert.Equal(new[] { true, false, true, false, true }, paused);
		}

		[Fact]
		public void TheLevelCanBeRepeatedOrLeftForTheMapOrTheMenu()
		{
			Game.Start();
			// The map scene is made available before play so that ExitToMap later has it to load.
			Game.Scene(GlobalSettings.map_level_name, null, true);
			Game.Play("river");
			var first = Object.FindObjectOfType<LevelController>();
			// Repeat reloads the same scene. After 2 s the active scene is still river, but the
			// first LevelController is destroyed, which Unity's overloaded == reports as null.
			Controls().RepeateButton();
			Host.Run(2f);
			Assert.Equal("river", SceneManager.GetActiveScene().name);
			Assert.True(first == null);

			Controls().ExitToMap();
			Host.Run(2f);
			Assert.Equal(GlobalSettings.map_level_name, SceneManager.GetActiveScene().name);
			Game.Play("river");
			Controls().ExitToMenu(false);
			Host.Run(2f);
			Assert.Equal(GlobalSettings.main_menu_level_name, SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void AScreenshotIsTakenBehindTheParentalCheckAndShown()
		{
			Game.Start();
			Game.Play("Fruit");
			// A culling mask of 7 set before the shot must come back unchanged after the capture.
			Camera.main.cullingMask = 7;
			Controls().ScreenShotButton();
			Host.Run(0.1f);
			// The screenshot window appears only once the parental check is answered, and the shot
			// also leaves a one-shot sound behind.
			Game.Answer(Object.FindObjectOfType<ChildCheck>());
			var share = Object.FindObjectOfType<ShareScreenShotGui>();
			Assert.Equal(1920, share.scrennContent.sprite.texture.width);
			Assert.Equal(new Vector2(533, 300), share.scrennContent.rectTransform.sizeDelta);
			Assert.Equal(7, Camera.main.cullingMask);
			Assert.NotNull(GameObject.Find("One Shot Audio"));
		}

		[Fact]
		public void AHintShowsAfterItsDelayAndBreaksAsItsContextAllows()
		{
			Game.Start();
			Game.Play("Carrot", Level);
			var help = Object.FindObjectOfType<Help>();

			// A registered hint is absent at 7.9 s and present by 8.1 s, so its delay lies between
			// those two times.
			help.RegisterHelp("seed");
			Host.Run(7.9f);
			Assert.Null(Bubble());
			Host.Run(0.2f);
			// The bubble is placed at the HintTarget position set in Level.
			Assert.Equal(new Vector3(-4, 2, 0), Bubble().transform.position);
			Assert.NotNull(GameObject.Find("SeedHint(Clone)"));
			// Tapping a seed bubble sets End. The End message then lets it be destroyed within the
			// next 0.1 s run.
			EngineHost.Tap(Bubble().transform.position);
			Assert.True(Bubble().GetComponent<Animator>().GetBool("End"));
			Bubble().SendMessage("End");
			Host.Run(0.1f);
			Assert.Null(Bubble());

			// A second hint within the first one's delay replaces it.
			help.RegisterHelp("seed");
			help.RegisterHelp("water");
			// Breaking "seed" does not stop the pending "water" hint, so exactly one bubble shows.
			// Because water's deleting is false, a tap leaves End unset until Break() with no name
			// ends it.
			help.Break("seed");
			Host.Run(8.1f);
			Assert.Single(Object.FindObjectsOfType<BubleController>());
			EngineHost.Tap(Bubble().transform.position);
			Assert.False(Bubble().GetComponent<Animator>().GetBool("End"));
			help.Break();
			Assert.True(Bubble().GetComponent<Animator>().GetBool("End"));
			Object.Destroy(Bubble());

			// With AddBreak("seed") in place, registering seed then water and breaking water
			// leaves no bubble after the delay.
			help.AddBreak("seed");
			help.RegisterHelp("seed");
			help.RegisterHelp("water");
			help.Break("water");
			Host.Run(8.1f);
			Assert.Null(Bubble());

			// An unknown context name logs an error and shows no bubble.
			help.RegisterHelp("nothing");
			Host.Run(8.1f);
			Assert.Contains("Контекст с именем nothing не найден!", EngineHost.log);
			Assert.Null(Bubble());
		}

		[Fact]
		public void TheBotPlaysItsScriptAndGoesOnToTheNextLevel()
		{
			// On a device set to Russian the script's "0,5" still reads as half a second.
			CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
			Game.Start();
			// Autoplay is switched on after Game.Start and before the level is played, so the bot
			// placed by the builder runs in this level.
			GlobalSettings.autoplay = true;
			Game.Scene("beehive");
			Game.Play("Fruit", () =>
			{
				Level();
				var bot = EngineHost.Prefab("Bot", typeof(ScreenPlay));
				// After a comment line come four steps, each ending in a number after the last
				// dot. The bird step names a landed event after a plus sign and waits for it, and
				// its "0,5" must parse under ru-RU.
				bot.GetComponent<ScreenPlay>().file = new TextAsset(
					"// the tree, then the bird once it has landed, then a hint\n" +
					"Tree.touch.1\n" +
					"target.touch+landed.0,5\n" +
					"Help.delegate/Help(seed,False,True).1\n" +
					"Tree.pause.0\n");
				Object.Instantiate(bot);
			});
			var help = Object.FindObjectOfType<Help>();
			help.RegisterHelp("water");
			// The tree step runs as soon as the level loads, while the bird step is still waiting
			// for its event.
			Assert.True(GameObject.Find("Tree").GetComponent<Animator>().GetBool("Tap"));
			Assert.False(GameObject.Find("Bird").GetComponent<Animator>().GetBool("Tap"));

			Host.Run(2f);
			Assert.False(GameObject.Find("Bird").GetComponent<Animator>().GetBool("Tap"));
			// Only the landed event releases the bird step. About a second later the seed hint
			// from the Help step shows, while the water hint registered by the test does not.
			GameObject.Find("Bird").SendMessage("SetBotEvent", "landed");
			Assert.True(GameObject.Find("Bird").GetComponent<Animator>().GetBool("Tap"));
			Assert.Null(Bubble());
			Host.Run(1.2f);
			Assert.NotNull(GameObject.Find("SeedHint(Clone)"));
			Assert.Null(GameObject.Find("WaterHint(Clone)"));

			// After the last step the bot moves on to beehive, the next level made available
			// earlier.
			Host.Run(4f);
			Assert.Equal("beehive", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void ARecordedPlayIsReplayedThroughTheTouchController()
		{
			Game.Start();
			GlobalSettings.autoplay = true;
			// A wait, a touch-begin on Tree, then one on an object that does not exist; the replay
			// still reaches its completion log.
			var record = ScriptableObject.CreateInstance<SceneGrabAsset>();
			record.actions = new List<SceneGrabAsset.Action>
			{
				new SceneGrabAsset.Action { actionName = "Wait", input = new Vector2(1, 0) },
				new SceneGrabAsset.Action { actionName = "Begine", objectName = "Tree" },
				new SceneGrabAsset.Action { actionName = "Begine", objectName = "Nobody" }
			};
			string touched = null;
			// OnTouchBegine is a static event, so the handler is removed after Game.Play to keep
			// it from reaching later tests.
			TouchController.TouchITouch2DDelegate began = (input, name) => touched = name;
			TouchController.OnTouchBegine += began;
			Game.Play("Fruit", () =>
			{
				Level();
				new GameObject("Recorder").AddComponent<GrabRecordController>().recordAsset = record;
			});
			TouchController.OnTouchBegine -= began;
			Assert.Equal("Tree", touched);
			Assert.True(GameObject.Find("Tree").GetComponent<Animator>().GetBool("Tap"));
			Assert.Contains("Action has been completed ", EngineHost.log);
		}

		[Fact]
		public void ANamedSoundPlaysOnceAndGoesAfterItsClip()
		{
			Game.Start();
			Game.Play("river", Level);
			var tree = GameObject.Find("Tree");
			// PlayAudioName makes a "One Shot Audio" object that uses the named clip and its
			// volume of 0.5.
			tree.SendMessage("PlayAudioName", "tap");
			var sound = GameObject.Find("One Shot Audio").GetComponent<AudioSource>();
			Assert.Equal("tap", sound.clip.name);
			Assert.Equal(0.5f, sound.volume);
			Assert.True(sound.isPlaying);
			Host.Run(0.6f);
			Assert.Null(GameObject.Find("One Shot Audio"));

			tree.SendMessage("PlayAudioName", "roar");
			Assert.Contains("Warning: Аудио клип roar не найден (Tree)", EngineHost.log);
			// A sound played while game audio is switched off is not playing, even after audio is
			// switched back on, and its object is gone after one engine step.
			AudioManager.SwithGameAudio();
			tree.SendMessage("PlayAudioName", "tap");
			AudioManager.SwithGameAudio();
			Assert.False(GameObject.Find("One Shot Audio").GetComponent<AudioSource>().isPlaying);
			EngineHost.Step();
			Assert.Null(GameObject.Find("One Shot Audio"));

			// A clip's chance keeps its decimal point on a device set to Russian.
			CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
			// The number after the comma is read with a decimal point even under ru-RU.
			// AnimationEvent forwards the same format to the Animator.
			tree.SendMessage("PlayRandomeAnimation", "Jump,1.0");
			Assert.True(tree.GetComponent<Animator>().GetBool("Jump"));
			tree.AddComponent<AnimationEvent>().SendMessage("SendRandomeAnimation", "Blink,1.0");
			Assert.True(tree.GetComponent<Animator>().GetBool("Blink"));
		}
	}
}
