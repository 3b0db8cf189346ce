/*
 * Canvas-bound singleton that spawns interface screens from prefabs. Most Get methods instantiate
 * a prefab and pass it through PrepareGUI, which parents it under this canvas and gives each child
 * button the click sound. GetMoreAnimals first shows a child check, which receives the real
 * opening as its delegate. GetWaiter instead parents the object to a transform supplied by the
 * caller.
 */
using Telravo;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Forestry
{
	[RequireComponent(typeof(Canvas))]
	public class GuiManager : Singleton<GuiManager>
	{

		#region Prefab Fields
		[Header("GUI Prefabs")]
		public GameObject mainMenuPrefab;
		public GameObject moreAnimalsPrefab;
		public ChildCheck childCheckPrefab;
		public GameObject aboutPrefab;
		public GameObject localizationPrefab;
		public GameObject gameGuiPrefab;
		public GameObject mapGuiPrefab;
		public GameObject starsMenuPrefab;
		public GameObject waiterPrefab;
		public GameObject waiterFullscreenPrefab;
		public GameObject mNoInternet;
		public GameObject mExit;
		public GameObject levelDownPrefab;
		public GameObject endGamePrefab;
		public GameObject endFreeGamePrefab;
		public GameObject selectSharePrefab;
		public GameObject shareScreenShotPrefab;
		public GameObject waiterScreenUploadBar;
		#endregion

		private Canvas canvas;
		private GameObject waiterFullScreenInstance;

		#region Unity Methods
		void Awake()
		{
			canvas = GetComponent<Canvas>();
		}

		void Start()
		{
			canvas.worldCamera = Camera.main;
		}
		#endregion

		void PrepareGUI(GameObject guiObj)
		{
			// Passing false keeps the prefab's local layout relative to the canvas instead of
			// preserving its world position.
			guiObj.transform.SetParent(canvas.transform, false);
			GUIAudioController.Instance.PrepareButtons(guiObj.GetComponentsInChildren<Button>());
		}

		public void GetMainMenu()
		{
			GameObject o = Instantiate(mainMenuPrefab);
			PrepareGUI(o);
		}

		public void GetMoreAnimals()
		{
			// The screen is built only if the child check invokes this delegate.
			GetChildCheck(() =>
			{
				GameObject o = Instantiate(moreAnimalsPrefab);
				PrepareGUI(o);
			});
		}

		public void GetShareScreenShot()
		{
			GameObject o = Instantiate(shareScreenShotPrefab);
			PrepareGUI(o);
		}

		public void GetChildCheck(GuiManagerDelegate del)
		{
			ChildCheck childCheck = Instantiate(childCheckPrefab);
			PrepareGUI(childCheck.gameObject);
			// del is assigned after Instantiate, so it is still null during the check's Awake and
			// OnEnable.
			childCheck.del = del;
		}

		public void GetAboutMenu()
		{
			var o = Instantiate(aboutPrefab);
			PrepareGUI(o);
		}

		public void GetLocalizationMenu()
		{
			var o = Instantiate(localizationPrefab);
			PrepareGUI(o);
		}

		public void GetStarsMenu()
		{
			var o = Instantiate(starsMenuPrefab);
			PrepareGUI(o);
		}

		public GameObject GetWaiter(Transform target)
		{
			// Skips PrepareGUI, so its buttons get no click sound and it is not parented to this
			// canvas.
			GameObject o = Instantiate(waiterPrefab);
			o.transform.SetParent(target, false);
			return o;
		}

		public GameObject GetWaiterFullScreen()
		{
			GameObject o = Instantiate(waiterFullscreenPrefab);
			PrepareGUI(o);
			// Only the latest full-screen waiter is tracked, and DeleteWaiterFullScreen destroys
			// that one.
			waiterFullScreenInstance = o;
			return o;
		}

		public void DeleteWaiterFullScreen()
		{
			if (waiterFullScreenInstance != null)
			{
				Destroy(waiterFullScreenInstance);
			}
		}

		public void GetModalExit()
		{
			var o = Instantiate(mExit);
			PrepareGUI(o);
		}

		public void GetModalNoInternet()
		{
			var o = Instantiate(mNoInternet);
			PrepareGUI(o);
		}

		public void GetLevelDown()
		{
			var o = Instantiate(levelDownPrefab);
			PrepareGUI(o);
		}

		public void GetEndGame()
		{
			var o = Instantiate(endGamePrefab);
			PrepareGUI(o);
		}

		public void GetEndFreeGame()
		{
			var o = Instantiate(endFreeGamePrefab);
			PrepareGUI(o);
		}

		public void GetWaiterScreenUploadBar()
		{
			var o = Instantiate(waiterScreenUploadBar);
			PrepareGUI(o);
		}

		public void GetMenu(bool map = false)
		{
			// Autoplay forces the map interface even when map is false.
			if (GlobalSettings.autoplay || map)
			{
				GameObject o = Instantiate(mapGuiPrefab);
				PrepareGUI(o);
			}
			else
			{
				GameObject o = Instantiate(gameGuiPrefab);
				PrepareGUI(o);
			}
		}

		public delegate void GuiManagerDelegate();
	}
}
