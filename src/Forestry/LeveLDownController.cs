/*
 * Level-down screen: on start it plays the level-down start clip, switches audio to the level-down
 * snapshot, and schedules a task to switch back after the clip's length. An animation "Hide" event
 * hides it, and the finish button advances its graphics.
 */
using UnityEngine;
using Telravo;

namespace Forestry
{
		[RequireComponent(typeof(Animator))]
		public class LevelDownController : MonoBehaviour
		{
				public Animator levelDownGraphics;

				void Start ()
				{
						Singleton<GameEventManager>.Instance.AddListener<GameCustomEvent> (OnGameCustomEventHandler, gameObject);

						Singleton<GUIAudioController>.Instance.PlayAudio (Singleton<GUIAudioController>.Instance.levelDownAudioClipStart);
						Singleton<AudioController>.Instance.AffectLevelDown (true);

						Singleton<TaskManager>.Instance.AddTask (Singleton<GUIAudioController>.Instance.levelDownAudioClipStart.length, delegate(Task task) {
								Singleton<AudioController>.Instance.AffectLevelDown (false);
						}, false);
				}

				private void OnGameCustomEventHandler (GameCustomEvent e)
				{
						if (e.args == "Hide") {
								GetComponent<Animator>().SetTrigger ("Hide");
						}
				}
				
				public void FinishButton ()
				{
						levelDownGraphics.SetTrigger ("Finish");
				}
		}

}
