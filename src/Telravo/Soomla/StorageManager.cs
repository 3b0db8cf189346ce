/*
 * Game storage layer over Soomla's KeyValueStorage. On construction it takes the StorageAsset list
 * from an IStorageAsset and reads each asset's stored value into the per-instance data dictionary.
 * After that, reads are served from data, while writes go through SetValue to both the static
 * dataHas cache and Soomla. GetId turns an asset id into a storage key by prefixing the game id
 * unless the asset is shared, so a shared asset uses the same key under every game id. The static
 * cache is common to all instances and holds every key read or written, so Soomla is read at most
 * once per key until that key is reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Telravo.Soomla
{
    [Serializable]
    public class StorageManager : ISerializationCallbackReceiver
    {
        public System.Collections.Generic.Dictionary<string, string> data { get; private set; }

        private List<StorageAsset> assets;

        public string gameId { get; private set; }

        public StorageManager(IStorageAsset storageAssets, string gameId)
        {
            // dataHas is static and is created only by the first instance; every later instance
            // shares the same cache.
            if (dataHas == null)
            {
                dataHas = new Dictionary<string, string>();
            }

            // data must exist before LoadGameAssets, which fills it and checks its keys to detect
            // duplicate asset ids.
            data = new Dictionary<string, string>();

            assets = storageAssets.GetAssets();
            this.gameId = gameId;

            LoadGameAssets();
            Debug.LogFormat("STORAGE {0} with id {1} is initialized", this.GetType(), gameId);
        }

        public static string GetId(string GameId, StorageAsset storageAsset)
        {
            // Example: game id "g1" with asset id "coins" gives the key "g1coins", or just "coins"
            // when the asset is shared.
            return storageAsset.share ? (storageAsset.id) : (GameId + storageAsset.id);
        }

        private StorageAsset GetStorageAssetById(string id)
        {
            // Returns the first asset with that id, or null; callers use it only for ids already
            // in data, and data was filled from this same list.
            return assets.Find(x => x.id == id);
        }

        public void SetGameValue(string id, bool value)
        {
            SetGameValue(id, value.ToString());
        }

        public void SetGameValue(string id, int value)
        {
            SetGameValue(id, value.ToString());
        }

        public void SetGameValue(string id, string value)
        {
            // Only ids loaded from the asset list can be written; any other id is logged and
            // ignored.
            if (data.ContainsKey(id) == false)
            {
                Debug.LogWarningFormat("Storage Manager: Ошибка сохранения id - ({0}) в Storage manager не найден", id);
                return;
            }

            // An unchanged value skips the storage write entirely.
            if (data[id] == value)
            {
                return;
            }

            var storageAsset = GetStorageAssetById(id);

            SetValue(GetId(gameId, storageAsset), value);

            data[id] = value;
        }

        public string GetGameValue(string id)
        {
            if (data.ContainsKey(id) == false)
            {
                Debug.LogWarningFormat("Storage Manager: Ошибка чтения id - ({0}) в Storage manager не найден", id);
                return null;
            }

            return data[id];
        }

        public void ResetGameValue(string id)
        {

            if (data.ContainsKey(id) == false)
            {
                Debug.LogWarningFormat("Storage Manager: Ошибка чтения id - ({0}) в Storage manager не найден", id);
                return;
            }

            var storageAsset = GetStorageAssetById(id);

            global::Soomla.KeyValueStorage.DeleteKeyValue(GetId(gameId, storageAsset));
            dataHas.Remove(GetId(gameId, storageAsset));

            // The id stays in data with a null value, so later reads return null and later writes
            // still work.
            data[id] = null;
        }

        public void ResetStorage()
        {
            assets.ForEach(x =>
            {
                ResetGameValue(x.id);
            });
        }

        void LoadGameAssets()
        {
            foreach (StorageAsset asset in assets)
            {
                if (data.ContainsKey(asset.id))
                {
                    // Two assets with the same id abort construction with an exception.
                    throw new Exception("Дубликат ключа в IStoreAsset: " + asset.id);
                }

                data[asset.id] = GetValue(GetId(gameId, asset));
            }
        }

        public T LoadFromJson<T>(string id) where T : class
        {
            // An unknown id, a null value and an empty value all yield null rather than a default
            // object.
            string json = GetGameValue(id);

            if (!string.IsNullOrEmpty(json))
            {
                return JsonUtility.FromJson<T>(json);
            }
            return null;
        }

        public void SaveToJson(string id, object obj)
        {
            if (obj == null)
            {
                throw new NullReferenceException();
            }

            string json = JsonUtility.ToJson(obj);
            SetGameValue(id, json);
        }

        //////////////////////////
        // Настройки сохранения //
        //////////////////////////
        public static Dictionary<string, string> dataHas { get; private set; }

        /// <summary>
        /// Сохранить ключ
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public static void SetValue(string id, string value)
        {
            // The cache is updated first, so later GetValue calls return the new value without
            // reading Soomla. Both static methods need dataHas, which only the constructor
            // creates.
            dataHas[id] = value;
            global::Soomla.KeyValueStorage.SetValue(id, value);

            if (Debug.isDebugBuild)
            {
                Debug.LogFormat("STORAGE: Save Key \"{0}\" Value {1}", id, value);
            }
        }

        /// <summary>
        /// Прочитать ключ
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static string GetValue(string id)
        {
            // After the first read of a key, later reads come from the cache and reach Soomla
            // again only after a reset.
            if (dataHas.ContainsKey(id))
            {
                return dataHas[id];
            }

            string value = global::Soomla.KeyValueStorage.GetValue(id);

            if (Debug.isDebugBuild)
            {
                Debug.LogFormat("STORAGE: Load Key \"{0}\" Value {1}", id, value);
            }

            dataHas[id] = value;

            return value;
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
        }
    }
}
