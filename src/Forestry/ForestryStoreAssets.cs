/*
 * Lists the in-app products given to the store: five set products and six single-animal products,
 * each non-consumable and named by one of the constant product IDs below.
 */
using System.Collections.Generic;
using Telravo.InApp;

namespace Forestry
{
		public class ForestryStoreAssets : IStoreAssets
		{
				/// <summary>
				/// Public so other code can name a product with the same ID string that GetAssets
				/// registers.
				/// </summary>
				public const string SET6_STORE_ID = "set6";
				public const string SET5_STORE_ID = "set5";
				public const string SET4_STORE_ID = "set4";
				public const string SET3_STORE_ID = "set3";
				public const string SET2_STORE_ID = "set2";

				public const string BEAVER_STORE_ID = "beaver";
				public const string HARE_STORE_ID = "hare_content";
				public const string	HEDGEHOG_STORE_ID = "hedgehog_content";
				public const string MOOSE_STORE_ID = "moose_content";
				public const string SQUIRELL_STORE_ID = "squirell_content";
				public const string WILDBOAR_STORE_ID = "wildboar_content";
			
				/// <summary>
				/// Builds a new list on each call, with the sets first and the animals after, each
				/// added once. Non-consumable products are bought once and kept rather than used
				/// up.
				/// </summary>
				public List<StoreAsset> GetAssets ()
				{
						List<StoreAsset> _assets = new List<StoreAsset> ();

						_assets.Add (new NonConsumableStoreAsset (SET6_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (SET5_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (SET4_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (SET3_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (SET2_STORE_ID));

						_assets.Add (new NonConsumableStoreAsset (BEAVER_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (HARE_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (HEDGEHOG_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (MOOSE_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (SQUIRELL_STORE_ID));
						_assets.Add (new NonConsumableStoreAsset (WILDBOAR_STORE_ID));
						return _assets;
				}
		}
}
