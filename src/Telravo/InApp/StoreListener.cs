/*
 * Wraps Unity IAP for a catalog of non-consumable products and copies what the store reports into
 * a local StoreStorageManager. The constructor registers every product id with the configuration
 * builder and seeds storage. Initialize must be called next. Once Unity IAP calls OnInitialized,
 * the controller and the Apple extension are kept, and purchases, restores and metadata lookups
 * work. Purchase and restore results are written to storage before the matching events fire, so
 * IsPurchaseble and GetProductMeta can answer from storage while the store is unavailable.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Telravo.InApp
{
    public class StoreAsset
    {
        public string productId;

        public StoreAsset(string productId)
        {
            this.productId = productId;
        }
    }

    public class NonConsumableStoreAsset : StoreAsset
    {
        public NonConsumableStoreAsset(string productId) : base(productId)
        {
        }
    }

    public class StoreListener : IStoreListener
    {
        /// <summary>
        /// OnEndPurchasing carries true from ProcessPurchase and false from OnPurchaseFailed.
        /// OnBegineUpdateStore and OnEndUpdateStore bracket a restore.
        /// </summary>
        public event Action OnStoreInitialized;
        public event Action OnBeginPurchasing;
        public event Action<bool> OnEndPurchasing;
        public event Action OnBegineUpdateStore;
        public event Action OnEndUpdateStore;
        public event Action OnInitializedFaled;

        // Unity IAP objects 
        private IStoreController _storeController;
        /// <summary>
        /// This field and _storeController both stay null until OnInitialized; IsInitialized checks
        /// exactly that.
        /// </summary>
        private IAppleExtensions _appleExtention;

        private StoreStorageManager _storage;

        private ConfigurationBuilder builder;

        /// <summary>
        /// A null asset list makes the constructor return early and leaves builder unset, so
        /// Initialize then throws. Each id is added as NonConsumable whatever its StoreAsset
        /// subtype, and the Google Play public key goes to the builder.
        /// </summary>
        public StoreListener(IStoreAssets storeAsset, string GP_PublicKey)
        {
            if (storeAsset == null)
            {
                return;
            }

            var module = StandardPurchasingModule.Instance();

            builder = ConfigurationBuilder.Instance(module);
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(GP_PublicKey);

            foreach (var p in storeAsset.GetAssets())
            {
                builder.AddProduct(p.productId, ProductType.NonConsumable);
            }

            _storage = new StoreStorageManager(new NonConsumableStorageAssets( storeAsset ));
        }

        public bool IsInitialized()
        {
            return _storeController != null && _appleExtention != null;
        }


        public void Initialize()
        {
            if ( builder == null)
            {
                throw new NullReferenceException();
            }

            // Initialization is asynchronous: the result arrives later through OnInitialized or
            // OnInitializeFailed on this instance.
            UnityPurchasing.Initialize(this, builder);
        }

        //  
        // --- IStoreListener
        //


        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _appleExtention = extensions.GetExtension<IAppleExtensions>();

            // Every product the store returns is logged and its metadata cached, so later lookups
            // can fall back to storage.
            var products = _storeController.products.all;

            Debug.Log("STORE: Initialized.");
            foreach (var p in products)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        p.metadata.localizedTitle,
                        p.metadata.localizedDescription,
                        p.metadata.isoCurrencyCode,
                        p.metadata.localizedPrice.ToString(),
                        p.metadata.localizedPriceString
                        }));

                _storage.SaveProduct(p);
            }

            if (OnStoreInitialized != null)
            {
                OnStoreInitialized();
            }
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("STORE: Billing failed to initialize!");
            // Only three reasons get their own message; OnInitializedFaled is raised for any
            // failure.
            switch (error)
            {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("STORE: Is your App correctly uploaded on the relevant publisher console?");
                    break;
                case InitializationFailureReason.PurchasingUnavailable:
                    Debug.Log("STORE: Billing disabled!");
                    break;
                case InitializationFailureReason.NoProductsAvailable:
                    Debug.Log("STORE: No products available for purchase!");
                    break;
            }

            if (OnInitializedFaled != null)
            {
                OnInitializedFaled();
            }
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            Debug.Log("STORE: Purchase failed: " + product.definition.id);
            Debug.Log("Reason: " + reason);

            if (OnEndPurchasing != null)
            {
                OnEndPurchasing(false);
            }
        }

        // Этот метод вызывается, когда реципиента проверена - сделать покупочку. Вернуть Complete
        // ВнИмание: вернуть PurchaseProcessingResult.Pending для отложенной верификации
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            _storage.SaveProduct(e.purchasedProduct);

            // A product counts as owned only when it has a receipt and a non-empty transaction id.
            // The metadata is saved first so that the availability flag has an entry to attach to.
            var has = e.purchasedProduct.hasReceipt && !String.IsNullOrEmpty(e.purchasedProduct.transactionID);
            _storage.SetProductAvalible(e.purchasedProduct.definition.id, has);

            Debug.Log("STORE: Purchase OK: " + e.purchasedProduct.definition.id);
            if (Debug.isDebugBuild)
                Debug.Log("Receipt: " + e.purchasedProduct.receipt);

            if (OnEndPurchasing != null)
            {
                OnEndPurchasing(true);
            }

            // Complete tells Unity IAP the purchase is finished. OnEndPurchasing(true) fires even
            // when the ownership check above came out false.
            return PurchaseProcessingResult.Complete;
        }


        //
        // - BUY
        //


        /// <summary>
        /// Покупка продукта по productId, если он есть в упоминаниях
        /// </summary>
        /// <param name="productId"></param>
        public void BuyProductID(string productId)
        {
            try
            {
                // When the store is not ready, or the id is unknown or not available, this only
                // logs an error and throws nothing; any exception is caught and logged.
                if (IsInitialized())
                {
                    var product = _storeController.products.WithID(productId);

                    if (product != null && product.availableToPurchase)
                    {
                        Debug.Log(string.Format("STORE: Purchasing product asychronously: '{0}'", product.definition.id));

                        if (OnBeginPurchasing != null)
                        {
                            OnBeginPurchasing();
                        }

                        // The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
                        _storeController.InitiatePurchase(product);
                    }
                    else
                    {
                        Debug.LogError("STORE: BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.LogError("STORE: BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("STORE: BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        //  
        // - восстановить покупки
        // 

        // Apple App Store 
        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Debug.Log("STORE: RestorePurchases FAIL. Not initialized.");
                return;
            }

            // Restore runs only on iPhone and macOS players; on other platforms it just logs.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("STORE: RestorePurchases started ...");

                if (OnBegineUpdateStore != null)
                {
                    OnBegineUpdateStore();
                }

                _appleExtention.RestoreTransactions(OnRestoreTransactionFinished);
            }
            else
            {
                Debug.Log("STORE: RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        /// <summary>
        /// On success, ResetStorage is called and storage is rebuilt from the store's current
        /// product list, saving each product's metadata before its flag. On failure, storage is
        /// left as it was. OnEndUpdateStore is raised in both cases.
        /// </summary>
        private void OnRestoreTransactionFinished(bool success)
        {
            Console.Log("STORE: restore transaction {0}", success);

            if (success)
            {
                _storage.ResetStorage();

                var products = _storeController.products.all;
                foreach (var p in products)
                {
                    var has = !String.IsNullOrEmpty(p.transactionID) && p.hasReceipt;
                    _storage.SaveProduct(p);
                    _storage.SetProductAvalible(p.definition.id, has);
                }
            }

            if (OnEndUpdateStore != null)
            {
                OnEndUpdateStore();
            }
        }

        /// <summary>
        /// Asks the Apple extension to refresh the receipt. Both callbacks only log, so storage
        /// does not change.
        /// </summary>
        public void RefreshAppReceipt()
        {
            if (!IsInitialized())
            {
                Debug.Log("STORE: RefreshAppReceipt FAIL. Not initialized.");
                return;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("STORE: RefreshAppReceipt started ...");
                _appleExtention.RefreshAppReceipt(OnRefreshAppReceipt, OnRefreshAppReceiptError);
            }
            else
            {
                Debug.Log("STORE: RefreshAppReceipt FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        private void OnRefreshAppReceiptError()
        {
            Debug.Log("STORE: Refresh app receipt error");
        }

        private void OnRefreshAppReceipt(string obj)
        {
            Console.Log("STORE: Refresh app receipt: {0}", obj);
        }

        /// <summary>
        /// Prefers live store metadata when the store is ready and the product is available;
        /// otherwise it falls back to the cached copy. Returns null when nothing is cached or an
        /// exception is caught.
        /// </summary>
        public ProductMetadata GetProductMeta(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    var product = _storeController.products.WithID(productId);
                    if (product != null && product.availableToPurchase)
                    {
                        return product.metadata;
                    }
                    else
                    {
                        return _storage.LoadProductMeta(productId);
                    }
                }
                else
                {
                    return _storage.LoadProductMeta(productId);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("STORE: FAIL. Exception: " + e);
            }

            return null;
        }

        /// <summary>
        /// Reads only local storage, so it answers without the store being initialized. It returns
        /// true when the saved entry carries the ownership marker set by ProcessPurchase or a
        /// restore.
        /// </summary>
        public bool IsPurchaseble( string productId )
        {
            return _storage.GetProductLocalAvalible(productId);
        }
    }
}
