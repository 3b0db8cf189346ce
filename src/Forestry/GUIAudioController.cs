/*
 * Persistent singleton that plays interface sounds: it attaches the click clip to buttons and
 * plays clips as 2D one-shots.
 */
using Telravo;
using UnityEngine;
using UnityEngine.UI;

namespace Forestry
{
	public class GUIAudioController : Singleton<GUIAudioController>
	{
		public AudioClip clickAudioClip;
		public AudioClip helpNotificationAudioClip;
		public AudioClip levelDownAudioClipStart;
		public AudioClip levelDownAudioClipEnd;
		public AudioClip screenshotAudioClip;

		void Awake()
		{
			DontDestroyOnLoad(gameObject);
		}

		public void PrepareButtons(Button[] buttons)
		{
			foreach (Button b in buttons)
			{
				b.onClick.AddListener(() => { PlayAudio(clickAudioClip); });
			}
		}

		public void PlayAudio(AudioClip clip)
		{
			if (clickAudioClip == null)
			{
				return;
			}
			// The time scale is forced to 1 for the play call and the previous value is put back
			// afterwards, so the call runs at normal scale even while the game is scaled down or
			// paused.
			float tScale = Time.timeScale;
			if (tScale != 1)
			{
				Time.timeScale = 1;
			}
			AudioUtils.PlayOneShotAudio2D(clip, 1f);
			Time.timeScale = tScale;
		}
	}
}
