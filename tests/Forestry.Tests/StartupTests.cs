/*
 * Runs startup from the first scene and checks the scene sequence over time: still Init at 2 s,
 * then the loader scene, then the main menu. Along the way it checks the expansion file and store
 * log lines, that the game is not full, that the menu sits under the GUI, and that FadeOut is
 * shown.
 */
using Forestry.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Forestry.Tests
{
	public class StartupTests : HostTest
	{
		[Fact]
		public void TheGameStartsThroughTheLoaderSceneToTheMainMenu()
		{
			Host.FirstScene();
			Host.Run(2f);
			Assert.Equal("Init", SceneManager.GetActiveScene().name);

			Host.Run(1f);
			Assert.Equal(GlobalSettings.loader_level_name, SceneManager.GetActiveScene().name);
			Assert.Contains("OBB: expansion file present, no download needed", EngineHost.log);

			Host.Run(3f);
			Assert.Equal(GlobalSettings.main_menu_level_name, SceneManager.GetActiveScene().name);
			Assert.Contains("STORE: Initialized.", EngineHost.log);
			Assert.False(GameManager.Instance.IsFullGame());
			var menu = Object.FindObjectOfType<MainMenuGUIController>();
			Assert.Same(Host.Gui().transform, menu.transform.parent);
			Assert.True(GameObject.Find("FadeOut(Clone)").GetComponent<Animator>().GetBool("Show"));
		}
	}
}
