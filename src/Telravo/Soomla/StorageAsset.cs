/*
 * Serializable record of a storage item's id and whether it is shared.
 */
using UnityEngine;

namespace Telravo.Soomla
{
    [System.Serializable]
    public class StorageAsset
    {
        [SerializeField]
        public string id;
        [SerializeField]
        public bool share ;

        /// <summary>
        /// share defaults to false when it is omitted.
        /// </summary>
        public StorageAsset(string id, bool share = false)
        {
            this.id = id;
            this.share = share;
        }
    }
}
