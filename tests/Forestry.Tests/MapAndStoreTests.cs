/*
 * Tests the map of animals and the store window. Map builds a camera with a scroll controller and
 * two animals. Animal gives each one a map object to tap, named with a Map suffix, and a node
 * named after the animal that holds level buttons, each with a Check child for its tick. OpenStore
 * opens the more-animals window through the parental check and returns the newest window, since a
 * test can open the store more than once. Store outcomes are driven through StoreStandIn and read
 * from the window, GameManager and the log.
 */
using System.IO;
using Forestry.Example;
using Forestry.Scenes;
using Telravo;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Forestry.Tests
{
	public class MapAndStoreTests : HostTest
	{
		/// <summary>
		/// The map: each animal to touch, its node of level buttons with ticks, the scrolling camera.
		/// </summary>
		static void Map()
		{
			// The camera sits at z = -10 with a separate target transform. The drag test checks
			// both the target and the camera's own position.
			var camera = EngineHost.Prefab("Main Camera", typeof(Camera), typeof(CameraScrollController));
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 0, -10);
			camera.GetComponent<CameraScrollController>().target = new GameObject("CameraTarget").transform;
			Object.Instantiate(camera);
			Animal("Bear", -3, true, "Fruit", "beehive", "river", "den");
			Animal("Hedgehog", 3, false, "NightForest", "HedgehogDen");
		}

		/// <summary>
		/// In Map the bear is free and the hedgehog is not, which decides which buttons stay
		/// interactable while unpaid.
		/// </summary>
		static void Animal(string name, float x, bool free, params string[] levels)
		{
			var animal = new GameObject(name + "Map", typeof(Animator), typeof(BoxCollider2D));
			animal.transform.position = new Vector3(x, 0, 0);
			var map = animal.AddComponent<AnimalsMapController>();
			map.thisName = name;
			map.free = free;
			var node = new GameObject(name, typeof(Animator));
			node.AddComponent<NodeController>().free = free;
			foreach (var level in levels)
			{
				var button = Game.Child(node, level, typeof(Button));
				var check = Game.Child(button, "Check");
				button.AddComponent<NodeCheckController>().check = check;
			}
		}

		static GameObject Find(string name)
		{
			return GameObject.Find(name);
		}

		static MoreAnimalsGUIController OpenStore()
		{
			GuiManager.Instance.GetMoreAnimals();
			Host.Run(0.1f);
			// The last check found is answered, matching the newest window taken below.
			var checks = Object.FindObjectsOfType<ChildCheck>();
			Game.Answer(checks[checks.Length - 1]);
			var windows = Object.FindObjectsOfType<MoreAnimalsGUIController>();
			return windows[windows.Length - 1];
		}

		[Fact]
		public void TouchingAnAnimalOnTheMapShowsItsLevelsAndALevelStarts()
		{
			var manager = Game.Start();
			manager.ResolveLevel("Fruit");
			Game.Play(GlobalSettings.map_level_name, Map, true);
			Assert.NotNull(Find("MapGUI(Clone)"));
			// Only Fruit is resolved, so only its tick is on. The bear swings here, but in the
			// unpaid test, with all its levels solved, it does not.
			Assert.True(Find("Fruit").GetComponent<NodeCheckController>().check.activeSelf);
			Assert.False(Find("beehive").GetComponent<NodeCheckController>().check.activeSelf);
			Assert.True(Find("BearMap").GetComponent<Animator>().GetBool("Swing"));

			// A tap at the bear's x of -3 selects it, shows its node and hides the hedgehog's.
			EngineHost.Tap(new Vector3(-3, 0, 0));
			Host.Run(0.1f);
			Assert.True(Find("BearMap").GetComponent<Animator>().GetBool("SelectBool"));
			Assert.False(Find("HedgehogMap").GetComponent<Animator>().GetBool("SelectBool"));
			Assert.True(Find("Bear").GetComponent<Animator>().GetBool("Show"));
			Assert.True(Find("Hedgehog").GetComponent<Animator>().GetBool("Hide"));

			// beehive is made available so that PlayGame can load it.
			Game.Scene("beehive");
			Find("Bear").GetComponent<NodeController>().PlayGame("beehive");
			Host.Run(2f);
			Assert.Equal("beehive", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void DraggingTheMapScrollsTheCameraWithinItsBorder()
		{
			Game.Start();
			Game.Play(GlobalSettings.map_level_name, Map, true);
			var camera = Object.FindObjectOfType<CameraScrollController>();
			// A first move of 0.05 px should shift the target by -0.05 × 10 / 1080 × 900, about
			// -0.000417, opposite the finger.
			EngineHost.Touch(TouchPhase.Began, new Vector2(1000, 500));
			Host.Run(0.05f);
			EngineHost.Touch(TouchPhase.Moved, new Vector2(1000.05f, 500));
			Host.Run(0.05f);
			Assert.Equal(-0.05f * 10 / 1080 * 900, camera.target.position.x, 3);
			// A 100 px drag pushes past the limit. The target stops at -border, and after 3 s the
			// camera has followed it to within two decimals.
			EngineHost.Touch(TouchPhase.Moved, new Vector2(1100, 500));
			Host.Run(3f);
			Assert.Equal(-camera.border, camera.target.position.x, 3);
			Assert.Equal(-camera.border, camera.transform.position.x, 2);
		}

		[Fact]
		public void UnpaidOnlyTheFreeAnimalIsOpenAndAutoplayStopsAfterIt()
		{
			var manager = Game.Start();
			foreach (var level in new[] { "Fruit", "beehive", "river", "den", "NightForest", "HedgehogDen" })
			{
				manager.ResolveLevel(level);
			}
			Game.Play(GlobalSettings.map_level_name, Map, true);
			Assert.False(manager.IsFullGame());
			// Unpaid, the free bear's buttons stay interactable while the hedgehog's do not, even
			// though its levels are resolved.
			Assert.True(Find("den").GetComponent<Button>().interactable);
			Assert.False(Find("NightForest").GetComponent<Button>().interactable);
			Assert.False(Find("BearMap").GetComponent<Animator>().GetBool("Swing"));

			// In autoplay, LoadNextLevel after den goes to the main menu rather than to the locked
			// animal.
			GlobalSettings.autoplay = true;
			Game.Play("den");
			manager.LoadNextLevel();
			Host.Run(2f);
			Assert.Equal(GlobalSettings.main_menu_level_name, SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void BuyingFailsUnpaidAndTheWindowIsRedrawn()
		{
			Game.Start();
			var store = OpenStore();
			Assert.Equal("$2.99", store.price.text);
			Assert.True(store.buttons.activeSelf);

			// The waiter shows until the store answers. Here the purchase fails, so the waiter
			// goes, the failure is logged and the window stays on its buy buttons.
			store.BuyAnimals();
			Assert.NotNull(Find("Waiter(Clone)"));
			Host.Run(0.1f);
			Assert.Null(Find("Waiter(Clone)"));
			Assert.Contains("STORE: Purchase failed: set6", EngineHost.log);
			Assert.True(store.buttons.activeSelf);
			Assert.False(store.success.activeSelf);
			Assert.False(GameManager.Instance.IsFullGame());
			Assert.Null(Object.FindObjectOfType<RateUpController>());
		}

		[Fact]
		public void WithoutTheStoreThereIsNoPriceAndTheNoInternetDialogShows()
		{
			// Going offline before Game.Start makes billing fail to initialize. The window then
			// has an empty price, shows the no-internet dialog and hides itself.
			StoreStandIn.offline = true;
			Game.Start();
			Assert.Contains("STORE: Billing failed to initialize!", EngineHost.log);
			var store = OpenStore();
			Assert.Equal(string.Empty, store.price.text);
			Assert.NotNull(Find("NoInternet(Clone)"));
			Assert.True(store.GetComponent<Animator>().GetBool("Hide"));
		}

		[Fact]
		public void APurchaseUnlocksTheFullGame()
		{
			Game.Start();
			var store = OpenStore();
			// A set6 purchase completed through the store switches the open window to its success
			// panel and brings up the rate window.
			StoreStandIn.current.Purchase("set6");
			Host.Run(0.1f);
			Assert.True(GameManager.Instance.IsFullGame());
			Assert.True(store.success.activeSelf);
			Assert.False(store.buttons.activeSelf);
			Assert.NotNull(Object.FindObjectOfType<RateUpController>());

			Game.Play(GlobalSettings.map_level_name, Map, true);
			Assert.True(Find("NightForest").GetComponent<Button>().interactable);
			Assert.True(Find("HedgehogMap").GetComponent<Animator>().GetBool("Swing"));
		}

		[Fact]
		public void AReinstalledGameRestoresItsPurchaseOnIOSOnly()
		{
			Game.Start();
			StoreStandIn.current.Purchase("set6");
			Host.Run(0.1f);
			// A new save folder followed by Restart keeps nothing from before, so the game is not
			// full until the purchase is restored.
			Application.persistentDataPath = Path.Combine(Application.persistentDataPath, "reinstalled");
			Restart();
			Game.Start();
			Assert.False(GameManager.Instance.IsFullGame());

			var store = OpenStore();
			// On Android no restore button shows, and a restore call only logs that it is
			// unsupported.
			Assert.False(store.restoreButton.activeSelf);
			store.RestorePurchased();
			Host.Run(0.1f);
			Assert.Contains("STORE: RestorePurchases FAIL. Not supported on this platform. Current = Android", EngineHost.log);
			Assert.False(GameManager.Instance.IsFullGame());

			// On iOS the window shows the restore button.
			Application.platform = RuntimePlatform.IPhonePlayer;
			store = OpenStore();
			Assert.True(store.restoreButton.activeSelf);
			// On iOS, restoring goes through the waiter, brings back set6 and unlocks the full
			// game.
			store.RestorePurchased();
			Assert.NotNull(Find("Waiter(Clone)"));
			Host.Run(0.1f);
			Assert.Null(Find("Waiter(Clone)"));
			Assert.True(GameManager.Instance.IsFullGame());
			Assert.True(store.success.activeSelf);
		}
	}
}
