/*
 * Turns a static exit-scene signal into a delayed level transition. Callers such as
 * ObjectController.CallExitScene and ScreenPlay raise OnExitSceneEvent, and every live ExitScene
 * instance that subscribed in Start reacts. OnDestroy unsubscribes so the static events keep no
 * destroyed objects.
 */
namespace Forestry
{
    using System.Collections;
    using Telravo;
    using UnityEngine;

    public class ExitScene : MonoBehaviour
    {
        public delegate void Messager();
        public static event Messager ExitSceneEvent;
        public static event Messager Exit;
        private FXController fx;

        public static void OnExitSceneEvent()
        {
            if (ExitSceneEvent != null)
            {
                ExitSceneEvent();
            }
        }

        public static void OnExitEvent()
        {
            if (Exit != null)
            {
                Exit();
            }
        }

        private void Start()
        {
            fx = FindObjectOfType<FXController>();
            ExitSceneEvent += OnExitScene;
            Exit += OnExit;
        }
        
        private void OnExitScene()
        {
            StartCoroutine(DelayForExit());
        }
        // Delay Exit
        IEnumerator DelayForExit()
        {
            // After two seconds, autoplay runs go straight to the next level through GameManager;
            // normal play shows the FX level-down animation instead, or nothing if no FXController
            // was found.
            yield return new WaitForSeconds(2);
            if (GlobalSettings.autoplay == false)
            {
                if (fx)
                {
                    fx.CreatLevelDownAnimation();
                }
            }
            else
            {
                Singleton<GameManager>.Instance.LoadNextLevel();
            }
        }

        public void OnExit()
        {
        } 

        private void OnDestroy()
        {
            ExitSceneEvent -= OnExitScene;
            Exit -= OnExit;
        }
    }
}
