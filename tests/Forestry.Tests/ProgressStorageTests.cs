/*
 * Tests that solved levels are stored and read back. Both tests start a Loader and GameManager and
 * wait 2.1 s first. Resolved levels are checked through the manager. After a restart they are read
 * back from a new StorageManager built over the Bear asset list, where the Forestry key yields
 * Resolve and another key yields null. An unknown level is not stored, and an unknown animal makes
 * CheckAnimalsComplete throw.
 */
using System.Collections.Generic;
using Forestry;
using Telravo.Soomla;
using UnityEngine;
using Xunit;

namespace Forestry.Tests
{
	public class ProgressStorageTests : HostTest
	{
		static GameManager StartGameManager()
		{
			var loader = new GameObject("Loader", typeof(Loader), typeof(GlobalEventManager)).GetComponent<Loader>();
			loader.fadeInPrefab = EngineHost.Prefab("FadeIn", typeof(Animator));
			var manager = new GameObject("GameManager").AddComponent<GameManager>();
			EngineHost.Run(2.1f);
			return manager;
		}

		static List<Animal> Bear()
		{
			// One animal with the same four levels the first test resolves.
			return new List<Animal> { new Animal { animalName = "Bear", levels = new List<string> { "Fruit", "beehive", "river", "den" } } };
		}

		[Fact]
		public void SolvedLevelsAreKeptAndReadBackAfterARestart()
		{
			var manager = StartGameManager();
			Assert.False(manager.CheckLevelIsComplete("Fruit"));

			// Three of the four levels are solved, so Bear stays incomplete until den is solved
			// too.
			foreach (var level in new[] { "Fruit", "beehive", "river" })
			{
				manager.ResolveLevel(level);
			}
			Assert.True(manager.CheckLevelIsComplete("Fruit"));
			Assert.False(manager.CheckAnimalsComplete("Bear"));
			manager.ResolveLevel("den");
			Assert.True(manager.CheckAnimalsComplete("Bear"));
			Assert.False(manager.CheckAnimalsComplete("Hedgehog"));

			Restart();
			var storage = new StorageManager(new LevelUpStorageAssets(Bear()), "Forestry");
			Assert.Equal("Resolve", storage.GetGameValue("den"));
			Assert.Null(new StorageManager(new LevelUpStorageAssets(Bear()), "Other").GetGameValue("den"));
		}

		[Fact]
		public void AnUnknownLevelIsNotStoredAndAnUnknownAnimalThrows()
		{
			var manager = StartGameManager();
			manager.ResolveLevel("NoSuchLevel");
			Assert.False(manager.CheckLevelIsComplete("NoSuchLevel"));
			// A name that is not in the animal list raises NullReferenceException rather than
			// returning false.
			Assert.Throws<System.NullReferenceException>(() => manager.CheckAnimalsComplete("Wolf"));
		}
	}
}
