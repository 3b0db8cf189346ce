/*
 * Covers what follows a finished level: saving, the level-down screen, and where NextLevel leads
 * depending on the animal, payment and autoplay. FinishLevel raises the exit-scene event and runs
 * 2.1 s. ContinueAfterLevelDown hides the level-down screen through its custom event and returns
 * the controls once their continue buttons show. Progress is read from the GameManager returned by
 * Game.Start.
 */
using Forestry.Example;
using Telravo;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

namespace Forestry.Tests
{
	public class LevelEndTests : HostTest
	{
		static string Scene()
		{
			return SceneManager.GetActiveScene().name;
		}

		static void FinishLevel()
		{
			ExitScene.OnExitSceneEvent();
			Host.Run(2.1f);
		}

		/// <summary>
		/// Fails the test unless hiding the level-down screen reveals the continue buttons.
		/// </summary>
		static GameGUIController ContinueAfterLevelDown()
		{
			var levelDown = Object.FindObjectOfType<LevelDownController>();
			levelDown.SendMessage("SendGameCustomEvent", "Hide");
			Host.Run(0.1f);
			Assert.True(levelDown.GetComponent<Animator>().GetBool("Hide"));
			var controls = Object.FindObjectOfType<GameGUIController>();
			Assert.True(controls.continueButtons.activeSelf);
			return controls;
		}

		[Fact]
		public void AFinishedLevelIsSavedAndTheNextLevelLoads()
		{
			var manager = Game.Start();
			Game.Scene("beehive");
			Game.Play("Fruit");
			Assert.Equal("Fruit", Scene());
			// The continue buttons stay hidden until the level is finished.
			Assert.False(Object.FindObjectOfType<GameGUIController>().continueButtons.activeSelf);

			FinishLevel();
			Assert.True(manager.CheckLevelIsComplete("Fruit"));
			ContinueAfterLevelDown().NextLevel();
			Host.Run(2f);
			Assert.Equal("beehive", Scene());
		}

		[Fact]
		public void AClipEndingTheLastLevelOfAnAnimalLeadsToTheMap()
		{
			var manager = Game.Start();
			Game.Scene(GlobalSettings.map_level_name, null, true);
			// The bear has only an ObjectController, and CallExitScene on it ends the level
			// without OnExitSceneEvent being called directly.
			Game.Play("den", () => new GameObject("Bear", typeof(ObjectController)));

			GameObject.Find("Bear").SendMessage("CallExitScene");
			Host.Run(2.1f);
			Assert.True(manager.CheckLevelIsComplete("den"));
			// Only den is marked complete, yet NextLevel goes to the map because den ends the
			// bear's levels.
			Assert.False(manager.CheckLevelIsComplete("Fruit"));
			ContinueAfterLevelDown().NextLevel();
			Host.Run(2f);
			Assert.Equal(GlobalSettings.map_level_name, Scene());
		}

		[Fact]
		public void FinishingTheFreeAnimalUnpaidShowsTheEndOfTheFreeGame()
		{
			var manager = Game.Start();
			// The bear's first three levels are resolved and nothing is bought, so finishing den
			// keeps den as the scene and shows the end-of-free-game window.
			foreach (var level in new[] { "Fruit", "beehive", "river" })
			{
				manager.ResolveLevel(level);
			}
			Game.Play("den");
			FinishLevel();
			ContinueAfterLevelDown().NextLevel();
			Host.Run(0.1f);
			Assert.NotNull(GameObject.Find("EndFreeGame(Clone)"));
			Assert.Equal("den", Scene());
		}

		[Fact]
		public void FinishingEverythingPaidShowsTheEndGameWhoseButtonsWork()
		{
			var manager = Game.Start();
			// Buying set6 makes the game full. All sixteen listed levels are resolved before
			// Furcoat is finished.
			StoreStandIn.current.Purchase("set6");
			Assert.True(manager.IsFullGame());
			foreach (var level in new[] { "Fruit", "beehive", "river", "den", "barrage", "barrageDen", "NightForest", "HedgehogDen", "mushroom", "nutwood", "hollow", "RootBoar", "Acorn", "Feeding", "Swamp", "Carrot" })
			{
				manager.ResolveLevel(level);
			}
			Game.Play("Furcoat");
			FinishLevel();
			ContinueAfterLevelDown().NextLevel();
			Host.Run(0.1f);
			var end = GameObject.Find("EndGame(Clone)").GetComponent<EndGameGUIController>();

			// The rate button goes through the parental check and then opens the rate window and
			// hides the end screen.
			end.RateUpButton();
			Host.Run(0.1f);
			Game.Answer(Object.FindObjectOfType<ChildCheck>());
			Assert.NotNull(Object.FindObjectOfType<RateUpController>());
			Assert.True(end.GetComponent<Animator>().GetBool("Hide"));

			end.MenuButton();
			Host.Run(2f);
			Assert.Equal(GlobalSettings.main_menu_level_name, Scene());
		}

		[Fact]
		public void InAutoplayTheNextLevelLoadsAndNothingIsSaved()
		{
			var manager = Game.Start();
			GlobalSettings.autoplay = true;
			Game.Scene("beehive");
			Game.Play("Fruit");
			// In autoplay touch input is disabled for the level.
			Assert.True(TouchController.Instance.touchDisable);

			// In autoplay no level-down screen appears and the level is not saved; the next level
			// loads after the extra 2 s.
			FinishLevel();
			Host.Run(2f);
			Assert.Equal("beehive", Scene());
			Assert.Null(Object.FindObjectOfType<LevelDownController>());
			Assert.False(manager.CheckLevelIsComplete("Fruit"));

			// Unpaid, the demo returns to the main menu after the free animal, where the back key
			// answers again.
			Game.Play("den");
			FinishLevel();
			Host.Run(2f);
			Assert.Equal(GlobalSettings.main_menu_level_name, Scene());
			Assert.False(TouchController.Instance.touchDisable);
			EngineHost.PressKey(KeyCode.Escape);
			Host.Run(0.1f);
			Assert.NotNull(Object.FindObjectOfType<ExitGameController>());
		}
	}
}
