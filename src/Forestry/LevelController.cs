/*
 * Per-level singleton that loads the shared gameplay scene additively and then prepares the level:
 * in autoplay it disables touch and starts recorded playback before the menu is shown and the
 * fade-out is triggered. It also counts finished parts until the level resolves.
 */
using Telravo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Forestry
{
	/// <summary>
	/// Главный класс игры.
	/// </summary>
	public class LevelController : Singleton<LevelController>
	{
		public bool mapGui;
		public int completeParam = 1;
		/// <summary>
		/// The level resolves only when this count equals completeParam exactly; with the default
		/// 1, the first increment resolves it and later increments do not resolve it again.
		/// </summary>
		public int _complete { get; private set; } //готовые ячейки

		#region Unity Methods
		void Start()
		{
			StartCoroutine(LoadAdditiveGameLevel());
			TimeManager.Instance.SetSleepTimeOut(SleepTimeout.NeverSleep);
		}

		IEnumerator LoadAdditiveGameLevel()
		{
			yield return SceneManager.LoadSceneAsync(GlobalSettings.appitive_game_level_name, LoadSceneMode.Additive);
			Prepare();
		}

		void Prepare()
		{
			if (GlobalSettings.autoplay)
			{
				TouchController.Instance.touchDisable = true;
				GrabRecordController.Instance.PlayAction();
			}
			GuiManager.Instance.GetMenu(mapGui);
			Loader.Instance.FadeOutStart();
		}
		#endregion

		#region Utils
		public void IncrimentComplete()
		{
			_complete++;
			Console.Log("Incriment +1. All {0}", _complete);
			if (_complete == completeParam)
			{
				ResolveLevel();
				Console.Log("Level has been complete");
			}
		}

		public void ResolveLevel()
		{
			GameEventManager.Instance.QueueEvent(new OnResolveLevel());
			// Autoplay runs save no progress.
			if (!GlobalSettings.autoplay)
			{
				GameManager.Instance.ResolveLevel(SceneManager.GetActiveScene().name);
			}
		}
		#endregion
	}
}
