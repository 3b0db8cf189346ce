// Stand-in for the billing SDK (UnityEngine.Purchasing, Unity IAP) and the store behind it. It
// answers unpaid: the store initializes with the configured products, each with a price and none
// with a receipt; a purchase fails; the Apple restore succeeds with what was bought. Only a test's
// own call to StoreStandIn.Purchase makes a purchase succeed; the player's account keeps it over
// a reinstall. A test may also set StoreStandIn.offline: the store can't be reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
	public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RefreshAppReceipt(Action<string> successCallback, Action errorCallback);
	}

	public interface IStoreConfiguration { }

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
			isoCurrencyCode = currencyCode;
			this.localizedPrice = localizedPrice;
		}

		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }
		public string receipt { get; internal set; }
		public string transactionID { get; internal set; }
	}

	public class ProductCollection
	{
		internal readonly List<Product> list = new List<Product>();
		public Product[] all { get { return list.ToArray(); } }
		public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder : IGooglePlayConfiguration
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		internal string publicKey;

		/// <summary>
		/// The module argument is ignored here, unlike Unity IAP, which sets up its stores from it.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)this; }
		public void SetPublicKey(string key) { publicKey = key; }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// The listener is answered within this call, whereas Unity IAP reports initialization
			// asynchronously; a later Initialize replaces current.
			StoreStandIn.current = new StoreStandIn(listener, builder);
			if (StoreStandIn.offline || builder.products.Count == 0)
			{
				listener.OnInitializeFailed(StoreStandIn.offline ? InitializationFailureReason.PurchasingUnavailable : InitializationFailureReason.NoProductsAvailable);
				return;
			}
			listener.OnInitialized(StoreStandIn.current, StoreStandIn.current);
		}
	}

	// The store's side: products as configured, each priced, none bought.
	public class StoreStandIn : IStoreController, IExtensionProvider, IAppleExtensions
	{
		public static StoreStandIn current { get; internal set; }
		public static bool offline;
		static readonly HashSet<string> owned = new HashSet<string>();

		readonly IStoreListener listener;
		readonly ProductCollection collection = new ProductCollection();
		int transactions;

		internal StoreStandIn(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			foreach (var d in builder.products)
			{
				var product = new Product
				{
					definition = d,
					metadata = new ProductMetadata("$2.99", d.id, d.id, "USD", 2.99m),
					availableToPurchase = true
				};
				collection.list.Add(product);
				if (owned.Contains(d.id))
				{
					Receipt(product);
				}
			}
		}

		void Receipt(Product product)
		{
			product.transactionID = "test-" + (++transactions);
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + product.transactionID + "\"}";
		}

		// A new player: nothing bought, the store reachable.
		public static void Reset()
		{
			owned.Clear();
			offline = false;
			current = null;
		}

		public ProductCollection products { get { return collection; } }
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		// The purchase dialog answers in a later frame: unpaid.
		public void InitiatePurchase(Product product)
		{
			Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable));
		}

		// A test's own call: the store reports the product bought.
		public void Purchase(string productId)
		{
			var product = collection.WithID(productId);
			owned.Add(productId);
			Receipt(product);
			// The listener's result is ignored, so a Pending answer is never redelivered, unlike
			// Unity IAP, which repeats it until the purchase is confirmed.
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public void RestoreTransactions(Action<bool> callback) { Later(() => callback(true)); }
		/// <summary>
		/// RefreshAppReceipt never succeeds here: it only queues errorCallback through Later.
		/// </summary>
		public void RefreshAppReceipt(Action<string> successCallback, Action errorCallback) { Later(errorCallback); }

		static void Later(Action action) { Engine.invokes.Add(new KeyValuePair<float, Action>(Time.time, action)); }
	}
}
