using UnityEngine;

namespace Telravo.Serialized
{
	/// <summary>
	/// Settings looked up by key: numbers, texts and audio mixer groups.
	/// </summary>
	public class FieldSettingAsset : ScriptableObject
	{
		public IntSerialized intValues = new IntSerialized();
		public StringSerialized stringValues = new StringSerialized();
		public AudioMixerSerialized audioMixerValues = new AudioMixerSerialized();

		/// <summary>
		/// The value stored under key as a T, or default(T) when there is none.
		/// </summary>
		public T GetValue<T>(string key)
		{
			int i;
			string s;
			UnityEngine.Audio.AudioMixerGroup group;
			if (intValues.TryGetValue(key, out i) && i is T)
			{
				return (T)(object)i;
			}
			if (stringValues.TryGetValue(key, out s) && s is T)
			{
				return (T)(object)s;
			}
			if (audioMixerValues.TryGetValue(key, out group) && group is T)
			{
				return (T)(object)group;
			}
			return default(T);
		}

		public string GetValueString(string key)
		{
			return GetValue<string>(key);
		}
	}
}
