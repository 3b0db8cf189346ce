/*
 * Saves per-product store data as JSON through StorageManager, keyed by product id.
 * NonConsumableStorageAssets turns the store catalog into the starting storage list.
 * StoreStorageManager reads and writes StoreStorageAsset records: SaveProduct refreshes metadata,
 * SetProductAvalible sets or clears an ownership marker, and the two readers rebuild the metadata
 * or report the marker.
 */
using Telravo.Soomla;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Telravo.InApp
{
    [Serializable]
    public class StoreStorageAsset
    {
        public string isoCurrencyCode;
        public string localizedDescription;
        public decimal localizedPrice;
        public string localizedPriceString;
        public string localizedTitle;

        /// <summary>
        /// Holds the avalibleHas constant when the product is owned and null otherwise; it is
        /// compared as an exact string.
        /// </summary>
        public string avalibleHas;

        public string priductId;

    }

    public class NonConsumableStorageAssets : IStorageAsset
    {
        private List<StorageAsset> data = new List<StorageAsset>();

        public NonConsumableStorageAssets( IStoreAssets storageAsset)
        {
            foreach( var a in storageAsset.GetAssets())
            {
                // Adds one entry per catalog id, each created with false.
                data.Add( new StorageAsset( a.productId, false));
            }
        }

        public List<StorageAsset> GetAssets()
        {
            // Returns the live list, not a copy.
            return data;
        }
    }

    public class StoreStorageManager : StorageManager
    {
        private const string avalibleHas = "asreqaw80eruw9c3muewqicmhewhorqfiuweyroiq";

        public StoreStorageManager(IStorageAsset storageAssets)
            : base(storageAssets, "store")
        {
        }

        public void SaveProduct( Product product )
        {
            // Loading the existing record first keeps its avalibleHas marker, so refreshing
            // metadata never clears ownership.
            StoreStorageAsset storageAsset = LoadFromJson<StoreStorageAsset>(product.definition.id);
            if (storageAsset == null)
            {
                storageAsset = new StoreStorageAsset();
            }

            storageAsset.isoCurrencyCode = product.metadata.isoCurrencyCode;
            storageAsset.localizedDescription = product.metadata.localizedDescription;
            storageAsset.localizedPrice = product.metadata.localizedPrice;
            storageAsset.localizedPriceString = product.metadata.localizedPriceString;
            storageAsset.localizedTitle = product.metadata.localizedTitle;
            storageAsset.priductId = product.definition.id;

            string jsonValue = JsonUtility.ToJson(storageAsset);
            SetGameValue(product.definition.id, jsonValue);
        }

        public void SetProductAvalible( string productId, bool avalible )
        {
            // Only an existing record gets the marker, so callers save the product first. Passing
            // false writes null into the marker.
            StoreStorageAsset storageAsset = LoadFromJson<StoreStorageAsset>(productId);
            if (storageAsset != null)
            {
                storageAsset.avalibleHas = avalible ? avalibleHas : null;
            }

            string jsonValue = JsonUtility.ToJson(storageAsset);
            SetGameValue(productId, jsonValue);
        }

        public bool GetProductLocalAvalible(string productId)
        {
            StoreStorageAsset storageAsset = LoadFromJson<StoreStorageAsset>(productId);
            if (storageAsset != null)
            {
                // Both checks must pass: the marker must equal the constant, and the stored id
                // must match the key it was read under, so a record stored under another id reads
                // as false.
                return storageAsset.avalibleHas == avalibleHas && productId == storageAsset.priductId;
            }

            return false;
        }

        public ProductMetadata LoadProductMeta( string productId )
        {
            StoreStorageAsset storageAsset = LoadFromJson<StoreStorageAsset>(productId);

            if (storageAsset != null)
            {
                // The arguments follow ProductMetadata's order: price string, title, description,
                // currency code, price.
                var meta = new ProductMetadata(
                    storageAsset.localizedPriceString,
                    storageAsset.localizedTitle,
                    storageAsset.localizedDescription,
                    storageAsset.isoCurrencyCode,
                    storageAsset.localizedPrice);

                if ( Debug.isDebugBuild)
                    Debug.Log("META " + string.Join(" - ",
                        new[]
                    {
                        meta.isoCurrencyCode,
                        meta.localizedTitle,
                        meta.localizedDescription,
                        meta.localizedPrice.ToString(),
                        meta.localizedPriceString
                    }));

                return meta;
            }

            // Null means nothing has been cached for this id.
            return null;
        }

        
    }
}
