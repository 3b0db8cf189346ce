/*
 * Persistent singleton that owns the ordered catalog of animals and their level scenes, the
 * level-completion storage and the in-app store. Start defers Initialization by two seconds. That
 * method builds the catalog, creates storage holding every level name, wires the store handlers,
 * starts the store and loads the main menu. Completion checks read the stored level values,
 * StartLevel and LoadNextLevel walk the catalog order, and store events show or remove a waiting
 * overlay and queue a refresh event.
 */
using Forestry.Scenes;
using Telravo;
using Telravo.InApp;
using Telravo.Soomla;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

namespace Forestry
{
	public class GameManager : Singleton<GameManager>
	{
		public GameObject noInternetConnection;
		public GameObject waiterPrefab;

		string GP_PublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		#region Private Fields
		StoreListener store;
		StorageManager storage;

		/// <summary>
		/// The list order decides the level sequence in LoadNextLevel and which animal
		/// FreeGameIsComplete treats as the free one.
		/// </summary>
		List<Animal> animals;
		string currentLevelName;
		/// <summary>
		/// Overlay created when a store update or purchase begins and destroyed when either ends.
		/// </summary>
		GameObject waiterHash;
		#endregion

		#region Unity Methods
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		void Start()
		{
			// Until this delayed call runs, animals, storage and store are null, so any method
			// that uses them throws.
			Telravo.Singleton<Telravo.TaskManager>.Instance.AddTask(2f, Initialization);
		}

		void Initialization(Telravo.Task task)
		{
			Animal bear = new Animal()
			{
				animalName = "Bear",
				levels = new List<string>()
				{
					"Fruit",
					"beehive",
					"river",
					"den"
				}
			},
				hedgehog = new Animal()
				{
					animalName = "Hedgehog",
					levels = new List<string>()
				{
					"NightForest",
					"HedgehogDen"
				}
				},
				squirrel = new Animal()
				{
					animalName = "SquirrelBig",
					levels = new List<string>()
				{
					"mushroom",
					"nutwood",
					"hollow"
				}
				},
				beaver = new Animal()
				{
					animalName = "Beaver",
					levels = new List<string>()
				{
					"barrage",
					"barrageDen"
				}
				},
				boar = new Animal()
				{
					animalName = "Boar",
					levels = new List<string>()
				{
					"RootBoar",
					"Acorn"
				}
				},
				moose = new Animal()
				{
					animalName = "Moose",
					levels = new List<string>()
				{
					"Feeding",
					"Swamp"
				}
				},
				hare = new Animal()
				{
					animalName = "Hare",
					levels = new List<string>()
				{
					"Carrot",
					"Furcoat"
				}
				};

			// Play order follows this list, not the declaration order: bear, beaver, hedgehog,
			// squirrel, boar, moose, hare.
			this.animals = new List<Animal>() {
				bear, beaver, hedgehog, squirrel, boar, moose, hare
			};

			LevelUpStorageAssets assets = new LevelUpStorageAssets(animals);

			storage = new StorageManager(assets, "Forestry");

			Soomla.CoreEvents.Initialize();

			store = new StoreListener(new ForestryStoreAssets(), GP_PublicKey);

			#region Event Handler

			store.OnEndPurchasing += OnStoreEndPurchasingHandler;
			store.OnBeginPurchasing += OnStoreBeginePurchasingHandler;
			store.OnBegineUpdateStore += OnStoreBegineUpdateHandler;
			store.OnEndUpdateStore += OnStoreEndUpdateHandler;
			store.OnStoreInitialized += OnStoreInitializedHandler;
			// A failed initialization goes to the same empty handler as a successful one.
			store.OnInitializedFaled += OnStoreInitializedHandler;

			#endregion

			store.Initialize();

			Loader.Instance.LoadLevelAsync(GlobalSettings.main_menu_level_name);
		}

		void OnStoreInitializedHandler()
		{
		}


		#endregion

		#region Event Handler

		void OnStoreEndUpdateHandler()
		{
			// Queues a refresh so the more-animals screen reflects the new store state.
			GameEventManager.Instance.QueueEvent(new MoreAnimalsGUIController.OnUpdate());
			if (waiterHash != null)
			{
				Destroy(waiterHash);
			}
		}

		void OnStoreBegineUpdateHandler()
		{
			waiterHash = Object.Instantiate(waiterPrefab);
			Canvas canvas = waiterHash.GetComponent<Canvas>();
			canvas.worldCamera = Camera.main;
		}

		void OnStoreBeginePurchasingHandler()
		{
			waiterHash = Object.Instantiate(waiterPrefab);
			Canvas canvas = waiterHash.GetComponent<Canvas>();
			canvas.worldCamera = Camera.main;
		}

		void OnStoreEndPurchasingHandler(bool success)
		{
			if (waiterHash != null)
			{
				Destroy(waiterHash);
			}
			GameEventManager.Instance.QueueEvent(new MoreAnimalsGUIController.OnUpdate());
			if (success)
			{
				Singleton<GuiManager>.Instance.GetStarsMenu();
			}
		}

		void ShowNoInternetConnectionPrefab(bool isConnected)
		{
			if (!isConnected)
			{
				Instantiate(noInternetConnection);
			}
		}
		#endregion

		#region Event Invoke

		/// <summary>
		/// Returns true at the first product that IsPurchaseble accepts, checking set6 down to set2
		/// and then the per-animal products.
		/// </summary>
		public bool IsFullGame()
		{
			if (store.IsPurchaseble("set6"))
			{
				return true;
			}
			if (store.IsPurchaseble("set5"))
			{
				return true;
			}
			if (store.IsPurchaseble("set4"))
			{
				return true;
			}
			if (store.IsPurchaseble("set3"))
			{
				return true;
			}
			if (store.IsPurchaseble("set2"))
			{
				return true;
			}

			if (store.IsPurchaseble("beaver"))
			{
				return true;
			}
			if (store.IsPurchaseble("hare_content"))
			{
				return true;
			}
			if (store.IsPurchaseble("hedgehog_content"))
			{
				return true;
			}
			if (store.IsPurchaseble("moose_content"))
			{
				return true;
			}
			if (store.IsPurchaseble("squirell_content"))
			{
				return true;
			}
			if (store.IsPurchaseble("wildboar_content"))
			{
				return true;
			}
			return false;
		}

		public string GetPriceAndCurrency()
		{
			ProductMetadata meta = store.GetProductMeta("set6");
			if (meta == null)
			{
				return null;
			}
			return meta.localizedPriceString;
		}

		public void BuyFullGame()
		{
			store.BuyProductID("set6");
		}

		public void RestoreTransaction()
		{
			store.RestorePurchases();
		}

		/// <summary>
		/// With the catalog above, autoplay starts at bear's Fruit level, and LoadNextLevel chains
		/// the levels that follow.
		/// </summary>
		public void PlayAutoplay()
		{
			GlobalSettings.autoplay = true;
			StartLevel(animals[0].levels[0]);
		}

		public void StartLevel(string levelName)
		{
			currentLevelName = levelName;
			GlobalEventManager.Instance.AddListener<OnLevelLoaded>(OnLevelLoadedHandler, gameObject);
			Loader.Instance.LoadLevelAsync(levelName);
		}

		void OnLevelLoadedHandler(OnLevelLoaded e)
		{
		}

		#endregion

		#region Utils
		/// <summary>
		/// Returns true only on the call that first finds every animal complete, because that call
		/// saves the Complete flag; once the flag is 1, every later call returns false.
		/// </summary>
		public bool GameIsComplete()
		{
			if (PlayerPrefs.GetInt("Complete") == 1)
			{
				Console.Log("Game Save as isComplete");
				return false;
			}

			var animal = animals.Find((x) => { return !CheckAnimalsComplete(x.animalName); });
			if (animal == null)
			{
				PlayerPrefs.SetInt("Complete", 1);
				PlayerPrefs.Save();
			}
			return animal == null;
		}

		public bool FreeGameIsComplete()
		{
			if (PlayerPrefs.GetInt("FreeComplete") == 1)
			{
				Console.Log("Free Game Save as isComplete");
				return false;
			}

			bool isComplete = CheckAnimalsComplete(animals[0].animalName);
			if (isComplete)
			{
				PlayerPrefs.SetInt("FreeComplete", 1);
				PlayerPrefs.Save();
			}
			return isComplete;
		}

		public void ResolveLevel(string levelName)
		{
			storage.SetGameValue(levelName, "Resolve");
		}

		/// <summary>
		/// An unknown name throws NullReferenceException, and an animal with an empty level list
		/// counts as complete.
		/// </summary>
		public bool CheckAnimalsComplete(string animalsName)
		{
			Animal animal = animals.Find((x) => { return x.animalName == animalsName; });

			if (animal == null)
			{
				throw new System.NullReferenceException();
			}

			foreach (var item in animal.levels)
			{
				if (!CheckLevelIsComplete(item))
				{
					return false;
				}
			}
			return true;
		}

		public bool CheckLevelIsComplete(string levelName)
		{
			var state = storage.GetGameValue(levelName);
			return state == "Resolve";
		}

		public void LoadNextLevel()
		{
			// If no animal lists the current level, animal is null and the next line throws.
			Animal animal = animals.Find((x) => { return x.levels.Contains(currentLevelName); });
			string nextLevel = animal.levels.NextOf(currentLevelName);
			// At the end of an animal's levels, autoplay without the full game returns to the main
			// menu. Autoplay with it starts the next animal, or returns to the main menu after
			// hare, and normal play goes to the map. For example, after bear's den in full-game
			// autoplay, beaver's barrage starts.
			if (nextLevel == null)
			{
				if (GlobalSettings.autoplay)
				{
					if (!IsFullGame())
					{
						Loader.Instance.LoadLevelAsync(GlobalSettings.main_menu_level_name);
					}
					else
					{
						Animal nextAnimals = animals.NextOf(animal);
						if (nextAnimals == null) //Полная версия
						{
							Loader.Instance.LoadLevelAsync(GlobalSettings.main_menu_level_name);
						}
						else
						{
							StartLevel(nextAnimals.levels[0]);
						}
					}
				}
				else
				{
					Loader.Instance.LoadLevelAsync(GlobalSettings.map_level_name);
				}
			}
			else
			{
				StartLevel(nextLevel);
			}
		}
		#endregion
	}
}
