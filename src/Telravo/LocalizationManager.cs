/*
 * Looks up translated strings for the current language through a persistent singleton that caches
 * parsed JSON files. A tag "file@key" names a file loaded from Resources at
 * Localization/file_Language and a node tag inside it. The first lookup of each file parses and
 * caches it, and later lookups search the cached nodes. The language comes from PlayerPrefs,
 * falling back to the device language when it is listed in locations and to defaultLocation
 * otherwise. Setting location in play mode drops the whole cache and raises OnLocationChange, so
 * subscribers repaint and files reload on their next lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telravo
{
    public class LocalizationManager : Singleton<LocalizationManager>
    {
        /// <summary>
        /// One entry of a localization file; GetTextByTag matches on tag and returns value, and the
        /// lookup never reads description.
        /// </summary>
        [Serializable]
        public class LocalizationJsonNode
        {
            public string tag;
            public string description;
            public string value;
        }

        /// <summary>
        /// Root object the JSON text is parsed into; nodes holds every entry of one file.
        /// </summary>
        [Serializable]
        public class LocalizationFile
        {
            public List<LocalizationJsonNode> nodes;

            /// <summary>
            /// Loads and parses one file for the current language, e.g. Name "menu" with English
            /// gives the Resources path Localization/menu_English. A missing, empty or unparseable
            /// file throws in debug builds and returns null otherwise.
            /// </summary>
            internal static LocalizationFile GetFile(string Name)
            {
                string path = "Localization/" + Name + "_" + LocalizationManager.location;

                TextAsset jsonFile = Resources.Load(path, typeof(TextAsset)) as TextAsset;
                if (jsonFile == null
                    || string.IsNullOrEmpty(jsonFile.text))
                {
                    if (Debug.isDebugBuild)
                    {
                        throw new Exception("Файл локализации " + path + " не доступен");
                    }
                    return null;
                }

                LocalizationFile file = (LocalizationFile)JsonUtility.FromJson(jsonFile.text, typeof(LocalizationFile));
                if (file == null)
                {
                    if (Debug.isDebugBuild)
                    {
                        throw new Exception("Файл локализации " + path + " не может быть прочитан");
                    }
                    return null;
                }

                return file;
            }
        }

        public static event Delegates.Action OnLocationChange;

        /// <summary>
        /// Cache of parsed files keyed by file name; a null entry records a failed load and is not
        /// retried. The location setter sets the whole dictionary to null, and GetTextByTag
        /// recreates it.
        /// </summary>
        static Dictionary<string, LocalizationFile> localizationFiles = new Dictionary<string, LocalizationFile>();

        /// <summary>
        /// Used when no language is saved and the device language is not in locations.
        /// </summary>
        public SystemLanguage defaultLocation;
        public List<SystemLanguage> locations;

        public static SystemLanguage location
        {
            get
            {
                string locationString = PlayerPrefs.GetString("SystemLanguage");
                // Nothing is saved on this path, so the fallback is worked out again on every read
                // until the setter stores a choice.
                if (string.IsNullOrEmpty(locationString))
                {
                    SystemLanguage systemLanguage = Instance.GetSystemLocation();
                    if (Instance.locations.Contains(systemLanguage))
                    {
                        return systemLanguage;
                    }

                    return Instance.GetDefaultLocation();
                }
                // Enum.Parse throws if the saved string is not a SystemLanguage name.
                return StringToLocation(locationString);
            }
            /// <summary>
            /// Смена языка. В игре реагируеш на OnLocationChange, и перерисовываешь локализованные ресурсы
            /// загруск файлов локализации - дорогие
            /// </summary>
            set
            {
                // Stores the enum name, e.g. "German", which StringToLocation parses back on the
                // next read.
                PlayerPrefs.SetString("SystemLanguage", value.ToString());
                PlayerPrefs.Save();
                Debug.Log("Set Localization - " + value.ToString());
                // Outside play mode the choice is only saved; the cache and listeners are left
                // alone.
                if (Application.isPlaying == true)
                {
                    // Dropping the cache makes later lookups reload each file with the new
                    // language suffix.
                    LocalizationManager.localizationFiles = null;
                    if (OnLocationChange != null)
                    {
                        OnLocationChange();
                    }
                }
            }
        }

        private void Awake()
        {
            // Keeps the manager and its inspector settings alive across scene loads.
            DontDestroyOnLoad(this.gameObject);
        }

        public SystemLanguage GetSystemLocation()
        {
            return Application.systemLanguage;
        }

        public SystemLanguage GetDefaultLocation()
        {
            return defaultLocation;
        }

        public static SystemLanguage StringToLocation(string languageString)
        {
            return (SystemLanguage)(Enum.Parse(typeof(SystemLanguage), languageString));
        }

        public string GetTextByTag(Serialized.StringLocalizationAsset asset)
        {
            if (asset == null)
            {
                return "?null";
            }

            if (asset.GetSettingAsset() == null)
            {
                return "?setting";
            }

            // The setting asset's string for "localization" + filedName supplies the file part and
            // value supplies the key, e.g. "menu" and "start" give "menu@start".
            string tag = asset.GetSettingAsset().GetValueString("localization" + asset.filedName) + "@" + asset.value;
            return GetTextByTag(tag);
        }

        /// <summary>
        /// Загружает значение соответствующее условию
        /// </summary>
        /// <param name="tag">Тэг в виде: имя_файла@транспорт_перезарядка_низкопольные_колеса</param>
        public string GetTextByTag(string tag)
        {
            // Returns a marker string without touching the cache when the singleton is not on the
            // scene.
            if (Singleton<LocalizationManager>.onScene == false)
            {
                return "?onScene";
            }

            // Recreates the cache after the location setter has cleared it.
            if (LocalizationManager.localizationFiles == null)
            {
                LocalizationManager.localizationFiles = new Dictionary<string, LocalizationFile>();
            }

            if (string.IsNullOrEmpty(tag))
            {
                return "?null";
            }
            // Exactly one '@' is required, so "a@b@c" or a tag with no '@' is rejected.
            string[] parsed = tag.Split('@');
            if (parsed.Length != 2)
            {
                return "?unsuported";
            }
            // Проверить загружен ли файл локализации
            if (LocalizationManager.localizationFiles.ContainsKey(parsed[0]) == false)
            {
                // Добавить локализацию в словарь
                LocalizationManager.localizationFiles[parsed[0]] = LocalizationFile.GetFile(parsed[0]);
            }

            LocalizationFile localization_file = LocalizationManager.localizationFiles[parsed[0]];
            // Covers both a load that just failed and a null cached by an earlier failure.
            if (localization_file == null)
            {
                return "?Can't read file";
            }

            // Найти значение
            foreach (LocalizationJsonNode node in localization_file.nodes)
            {
                // Linear search; if tags repeat, the first matching node wins.
                if (node.tag == parsed[1])
                {
                    if (string.IsNullOrEmpty(node.value))
                    {
                        return "?Empty";
                    }
                    return node.value;
                }
            }

            return "? NotFound";
        }
    }
}
