// Stand-in for the Soomla core SDK (namespace Soomla): a small working key-value storage kept in
// PlayerPrefs, so it persists in the same file; no native storage or encryption.
using UnityEngine;

namespace Soomla
{
	public static class KeyValueStorage
	{
		const string prefix = "soomla.";

		public static string GetValue(string key)
		{
			return PlayerPrefs.HasKey(prefix + key) ? PlayerPrefs.GetString(prefix + key) : null;
		}

		public static void SetValue(string key, string val)
		{
			PlayerPrefs.SetString(prefix + key, val);
			PlayerPrefs.Save();
		}

		public static void DeleteKeyValue(string key)
		{
			PlayerPrefs.DeleteKey(prefix + key);
			PlayerPrefs.Save();
		}
	}

	public static class CoreEvents
	{
		// There are no native events to hook up here.
		public static void Initialize()
		{
			Debug.Log("SOOMLA CoreEvents initialized");
		}
	}
}
