/*
 * Persistent audio singleton that survives scene loads, plays the main music and blends the
 * scene's audio mixer between snapshots. Callers ask for a snapshot through the Affect methods,
 * MixToSnapshot records the target and speed, and Update raises the blend weight each frame until
 * it reaches 1, then makes the target the current snapshot. Pausing also mutes every other
 * AudioSource found in the scene, while the main music source keeps following the background audio
 * setting.
 */
using UnityEngine;
using UnityEngine.Audio;
using Telravo;

namespace Forestry
{
		public class AudioController : Singleton<AudioController> {
	
				[Header ("Main")]
				public AudioSource mainAudioSource;
		
				[Header ("Snapshots")]
				public AudioMixerSnapshot pauseSnapshot;
				public AudioMixerSnapshot playSnapshot;
				public AudioMixerSnapshot notificationSnapshot;
				public AudioMixerSnapshot levelDownSnapshot;
		
				private AudioMixerSnapshot output;
		
				/// <summary>
				/// Snapshot the blend starts from; it is null until the first blend completes, and
				/// TransitionToSnapshot does nothing while it is null.
				/// </summary>
				private AudioMixerSnapshot currentSnapshot;
				/// <summary>
				/// Blend weight toward output, from 0 to 1, raised by transitionSpeed each frame.
				/// </summary>
				private float transitionToValue = 0;
				private bool transition = false;
	
				private float transitionSpeed = 0.05f;
	
				void Awake ()
				{
						DontDestroyOnLoad (gameObject);
				}
				
				// Use this for initialization
				void Start ()
				{	
						AudioManager.OnBackgroundAudioSettingUpdate += OnBackgroundAudioSettingUpdate;
				}

				void OnDestroy ()
				{
						// Unsubscribing from the static event stops it from calling into this
						// destroyed object.
						AudioManager.OnBackgroundAudioSettingUpdate -= OnBackgroundAudioSettingUpdate;
				}

				void OnBackgroundAudioSettingUpdate ()
				{
						mainAudioSource.mute = AudioManager.backgroudAudioMute;
				}
				
				private void OnPauseHandler (OnPause e)
				{
						MuteAllSounds (e.on);
				}
				
				//--------------------------------------
				// Good to have because if you forgot
				//--------------------------------------
				void OnLevelWasLoaded (int id)
				{
						// Each scene load leaves any pause snapshot and unmutes the other sources.
						AffectPause (false);
				}

				// Play the music
				public void PlayMainAudio ()
				{
						if(mainAudioSource == null) {
								return;
						}

						// Returning here keeps repeated calls, such as each visit to the main
						// menu, from restarting the music.
						if (mainAudioSource.isPlaying) {
								return;
						}

						mainAudioSource.mute = AudioManager.backgroudAudioMute;
						mainAudioSource.Play ();
				}

	
	
				public void AffectPause (bool pause)
				{
						//If pause is true, transition to snapshot A, if not, transition to snapshot B.

						MixToSnapshot (pause ? pauseSnapshot : playSnapshot, 0.05f);
			
						MuteAllSounds (pause);
				}
	
				public void AffectNotification (bool value)
				{
						MixToSnapshot (value ? notificationSnapshot : playSnapshot, 0.1f);
				}
	
				public void AffectLevelDown (bool value)
				{
						MixToSnapshot (value ? levelDownSnapshot : playSnapshot, 0.08f);
				}	
				
				/// <summary>
				/// A request for the snapshot already fully reached is ignored. The weight restarts
				/// from 0 only when the previous blend finished; a request made during a blend
				/// keeps the current weight and only changes the target.
				/// </summary>
				public void MixToSnapshot (AudioMixerSnapshot output, float transitionSpeed)
				{
						if (currentSnapshot == output && transitionToValue >= 1) {
								return;
						}
			
			
						this.transitionSpeed = transitionSpeed;
			
						transition = true;
			
						if (transitionToValue >= 1) {
								transitionToValue = 0;
						}
			
						this.output = output;
				}
		
				void Update ()
				{
						if (transition) {
								// With speed 0.05 the weight reaches 1 after about 20 frames; the
								// next frame ends the blend and makes output the current snapshot.
								if (transitionToValue < 1) {
										transitionToValue += transitionSpeed;
								} else {
										transition = false;					
										currentSnapshot = output;
								}
				
								TransitionToSnapshot (transitionToValue);		
						}
				}
		
				void TransitionToSnapshot (float value)
				{
						//Make a transition between two snapshots based on a value.
						if (currentSnapshot == null || output == null) {
								return;
						}
			
			
						// Weights the two snapshots as 1 - value and value with zero transition
						// time, so the per-frame weight alone sets the mix.
						mainAudioSource.outputAudioMixerGroup.audioMixer.TransitionToSnapshots (
								new AudioMixerSnapshot[]{ currentSnapshot, output}, new []{ 1 - value, value}, 0);
				}	

				private void MuteAllSounds (bool mute)
				{
						Telravo.Console.Log ("Mute All Sound {0}", mute);

						AudioSource[] sources = FindObjectsOfType <AudioSource> ();
						
						foreach (AudioSource source in sources) {
								// The main music source is skipped because its mute follows the
								// background audio setting.
								if (source != mainAudioSource) {
										source.mute = mute;
								}
						}						
				}
		}
}
