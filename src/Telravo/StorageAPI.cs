/*
 * Reads and writes PlayerPrefs entries where the runtime type of a KeyValuePlayerPrefs value picks
 * the call: int, float or string. For reads, Value serves only as a type sample, and the stored
 * value is returned boxed.
 */
using UnityEngine;

namespace Telravo
{
    public class KeyValuePlayerPrefs
    {
        public string Key;
        public object Value;
    }

    /// <summary>
    /// Используется для хранения данных на мобильных устройствах и консолях
    /// </summary>
    public static class PlayerPrefsManager
    {
        /// <summary>
        /// Сохраняет ключ в необходимом формате
        /// </summary>
        /// <param name="pair"></param>
        public static void SaveValue(KeyValuePlayerPrefs pair)
        {
            // Values of any other type, including null, write nothing but still trigger Save.
            if(pair.Value is int)
            {
                PlayerPrefs.SetInt(pair.Key, (int) pair.Value);
            }
            else if(pair.Value is float)
            {
                PlayerPrefs.SetFloat(pair.Key, (float) pair.Value);
            }
            else if(pair.Value is string)
            {
                PlayerPrefs.SetString(pair.Key, (string) pair.Value);
            }

            // Save writes all modified preferences to disk on every call.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Читает ключ в необходимом формате
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        public static object GetValue(KeyValuePlayerPrefs pair)
        {
            if(pair.Value is int)
            {
                // A missing key returns PlayerPrefs' default for the type: 0, 0f or an empty
                // string.
                return PlayerPrefs.GetInt(pair.Key);
            }
            if(pair.Value is float)
            {
                return PlayerPrefs.GetFloat(pair.Key);
            }
            if(pair.Value is string)
            {
                return PlayerPrefs.GetString(pair.Key);
            }

            // An unhandled type throws in debug builds and returns null in other builds.
            if(Debug.isDebugBuild)
            {
                throw new System.Exception("Тип пары Player Prefs не обработан. Ключ: " + pair.Key + ". Значение " + pair.Value);
            }

            return null;
        }
    }
}
