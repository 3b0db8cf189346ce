using Telravo;
using UnityEngine;

namespace Forestry
{
	/// <summary>
	/// The scene's clips by name, each with its volume.
	/// </summary>
	public class AudioClipManager : MonoBehaviour, IAudio
	{
		[System.Serializable]
		public class NamedClip
		{
			public string name;
			public AudioClip clip;
			public float volume = 1f;
		}

		public NamedClip[] clips = new NamedClip[0];

		public void PlayAudio(string name)
		{
			PlayAudio(name, string.Empty);
		}

		public void PlayAudio(string name, string sender)
		{
			PlayAudio(name, 0f, false, sender);
		}

		/// <summary>
		/// Plays the clip at its own volume, or at volume when overrideVolume is set; sender names
		/// the caller in the warning about an unknown clip.
		/// </summary>
		public void PlayAudio(string name, float volume, bool overrideVolume, string sender)
		{
			NamedClip c = Find(name);
			if (c == null)
			{
				Debug.LogWarning("Аудио клип " + name + " не найден (" + sender + ")");
				return;
			}
			AudioUtils.PlayOneShotAudio2D(c.clip, overrideVolume ? volume : c.volume);
		}

		public AudioClip GetAudioClipByName(string name)
		{
			NamedClip c = Find(name);
			return c == null ? null : c.clip;
		}

		public float GetAudioClipVolumeByName(string name)
		{
			NamedClip c = Find(name);
			return c == null ? 0f : c.volume;
		}

		NamedClip Find(string name)
		{
			return System.Array.Find(clips, c => c.name == name);
		}
	}
}
