/*
 * Persistent scene loader that hides scene changes behind fade prefabs. LoadLevelAsync stores the
 * target scene and either spawns a fade-in, whose completion event starts the load, or starts the
 * load at once. After a faded load, OnLevelWasLoaded spawns the fade-out object, and FadeOutStart
 * later triggers its Show animation. At start-up, an OBB download runs after 2.5 seconds, and its
 * callback loads the loader scene without a fade.
 */
using Forestry.Scenes;
using Telravo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


namespace Forestry
{
	public class Loader : Singleton<Loader>
	{
		public GameObject fadeInPrefab;
		public GameObject fadeOutPrefab;

		/// <summary>
		/// Kept across the scene load so OnLevelWasLoaded knows whether to spawn a fade-out, then
		/// cleared.
		/// </summary>
		bool fade = false;
		string levelToLoad;

		Animator fadeOutAnim;

		#region Unity Methods
		void Awake()
		{
			DontDestroyOnLoad(gameObject);
			Application.targetFrameRate = 60;
		}

		void Start()
		{
			GlobalEventManager.Instance.AddListener<OnFadeInComplete>(OnFadeInCompleteHandler, gameObject);
			TaskManager.Instance.AddTask(2.5f, (a) => { LoadGame(); });
		}

		void OnLevelWasLoaded(int id)
		{
			if (fade)
			{
				FadeOut();
			}
			fade = false;
		}
		#endregion

		#region Event Handler

		void OnFadeInCompleteHandler(OnFadeInComplete e)
		{
			StartCoroutine(LoadLevel());
			// OnLevelLoaded is queued as soon as loading begins, not when the scene finishes.
			GlobalEventManager.Instance.QueueEvent(new OnLevelLoaded());
		}
		#endregion

		#region Utils

		void FadeOut()
		{
			TimeManager.Instance.Pause(false);
			GameObject o = Instantiate(fadeOutPrefab);
			fadeOutAnim = o.GetComponent<Animator>();
		}

		public void FadeOutStart()
		{
			if (fadeOutAnim != null)
			{
				fadeOutAnim.SetTrigger("Show");
			}
		}

		void FadeDelete()
		{
			iTween.CameraFadeDestroy();
		}

		void LoadGame()
		{
			DownloadObbExample.Instance.DownloadOBB(OnDownloadCallback);
		}

		public void OnDownloadCallback()
		{
			LoadLevelAsync(GlobalSettings.loader_level_name, false);
		}
		#endregion

		#region Coroutine

		public void LoadLevelAsync(string levelName, bool fade = true)
		{
			levelToLoad = levelName;
			this.fade = fade;
			if (fade)
			{
				Instantiate(fadeInPrefab);
			}
			else
			{
				OnFadeInCompleteHandler(new OnFadeInComplete());
			}
		}

		IEnumerator LoadLevel()
		{
			var startTime = Time.realtimeSinceStartup;
			yield return SceneManager.LoadSceneAsync(levelToLoad);
			Telravo.Console.Log("Level {0} has been loaded. time to load - {1}", levelToLoad, Time.realtimeSinceStartup - startTime);
		}
		#endregion
	}
}
