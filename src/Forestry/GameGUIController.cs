/*
 * In-game overlay that pauses and resumes the level, toggles background music, and routes the next
 * level, repeat, map, menu and screenshot buttons. The private pause property is the single
 * switch: setting it plays the panel's Show or Hide trigger, blocks raycasts, queues an OnPause
 * event, and pauses time and audio together. Pause rebinds the device back button to Continue, and
 * the continue button removes that binding.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Telravo;

namespace Forestry
{
		public class GameGUIController : MonoBehaviour
		{
				public GameObject pausePanel;
				public Toggle muteToggle;
		
				public GameObject continueButtons;
		
				public GameObject raycastBlock;
		
				private bool _pause;
		
				private bool pause {
						get{ return _pause; }
						set {
								_pause = value;

								GetComponent<Animator> ().SetTrigger (value ? "Show" : "Hide");
				
								// raycastBlock is optional; when it is present it stops touches
								// from reaching the level while paused.
								if (raycastBlock != null) {
										raycastBlock.SetActive (value);
								}
				
								Singleton<GameEventManager>.Instance.QueueEvent (new OnPause(_pause));
				
								Singleton<TimeManager>.Instance.Pause (value);
								Singleton<AudioController>.Instance.AffectPause (value);
						}
				}
	
				void Start ()
				{	
						if (raycastBlock != null) {
								raycastBlock.SetActive (false);
						}
			
						// The toggle starts from the stored mute state, and each change flips that
						// state.
						muteToggle.isOn = AudioManager.backgroudAudioMute;
						muteToggle.onValueChanged.AddListener (delegate(bool arg0) {
								AudioManager.SwithBackGroundAudio ();
						});
			
						if (continueButtons != null) {
								continueButtons.SetActive (false);
						}
			
						Singleton<GameEventManager>.Instance.AddListener<GameCustomEvent> (OnGameCustomEventHandler, gameObject);
			
						Singleton<BackButtonController>.Instance.DeterminateButton (Pause, this.gameObject, true);		
			
				}
	
				private void OnGameCustomEventHandler (GameCustomEvent e)
				{
						// The continue buttons appear once an animation sends "Hide" through
						// SendGameCustomEvent.
						if (e.args == "Hide") {
								continueButtons.SetActive (true);
						}
				}

				public void Pause ()
				{
						pause = true;
						// While paused the screen may dim by the system setting; Continue keeps it
						// awake again.
						Screen.sleepTimeout = SleepTimeout.SystemSetting;
			
						Singleton<BackButtonController>.Instance.DeterminateButton (Continue, this.gameObject, false);
				}
	
				void Continue ()
				{
						pause = false;
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
				}
		
				public void ContinueButton ()
				{
						Continue ();
						Singleton<BackButtonController>.Instance.DeleteButton (gameObject);
				}
				
				public void ExitToMap ()
				{	 
						Singleton<Loader>.Instance.LoadLevelAsync (GlobalSettings.map_level_name, true);
				}
	
				public void NextLevel ()
				{
						// A free game ends at the free-game limit and a full game at its last
						// level. Either end shows its end dialog; otherwise the next level loads.
						if (!Singleton<GameManager>.Instance.IsFullGame ()) {
								if (Singleton<GameManager>.Instance.FreeGameIsComplete ()) {
										Singleton<GuiManager>.Instance.GetEndFreeGame ();
								} else {
										Singleton<GameManager>.Instance.LoadNextLevel ();
								}
						} else {
								if (Singleton<GameManager>.Instance.GameIsComplete ()) {
										Singleton<GuiManager>.Instance.GetEndGame ();
								} else {
										Singleton<GameManager>.Instance.LoadNextLevel ();
								}
								
						}
				}
		
				public void RepeateButton ()
				{
						// Restarts the level by starting the active scene's name again.
						Singleton<GameManager>.Instance.StartLevel (SceneManager.GetActiveScene ().name);
				}
		
				public void ExitToMenu (bool pauseLevel)
				{
						Singleton<Loader>.Instance.LoadLevelAsync (GlobalSettings.main_menu_level_name, true);
				}				
		
				public void ScreenShotButton ()
				{		
						Singleton<GuiManager>.Instance.GetChildCheck (delegate() {	
								Singleton<GuiManager>.Instance.GetShareScreenShot ();
								Singleton<GUIAudioController>.Instance.PlayAudio (Singleton<GUIAudioController>.Instance.screenshotAudioClip);
						});
				}				
		}
}
