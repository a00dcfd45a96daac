// Stand-in for the billing service (UnityEngine.Purchasing): the store initialises with the
// products it is given, and every purchase answers unpaid (OnPurchaseFailed). Only a test's own
// call (StandInStore.LetNextPurchaseThrough) makes one go through to ProcessPurchase, and then its
// receipt still fails validation: the validator holds no key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}
	public interface IStoreExtension { }
	public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
	public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }

	public class ProductDefinition
	{
		public string id { get; internal set; }
		public string storeSpecificId { get; internal set; }
		public ProductType type { get; internal set; }
	}
	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		/// <summary>
		/// Always true in this stub; in Unity IAP it comes from the product data the store returns.
		/// </summary>
		public bool availableToPurchase => true;
		public string receipt { get; internal set; }
	}
	public class ProductCollection
	{
		internal readonly List<Product> all = new List<Product>();
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> byStore = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) byStore[s] = id; }
		internal string For(string store) => byStore.TryGetValue(store, out var id) ? id : null;
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}
	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// Only the GooglePlay id is kept, falling back to the product id; Unity IAP uses the
			// id for the store it is running on.
			products.Add(new ProductDefinition { id = id, type = type, storeSpecificId = storeIDs?.For("GooglePlay") ?? id });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener);
			foreach (var d in builder.products) store.products.all.Add(new Product { definition = d });
			// The listener gets OnInitialized before Initialize returns, while Unity IAP answers
			// later, once the store replies.
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>The store of this stand-in: it takes no payment.</summary>
	public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool letThrough;
		readonly IStoreListener listener;
		internal StandInStore(IStoreListener listener) { this.listener = listener; }
		public ProductCollection products { get; } = new ProductCollection();

		/// <summary>For tests only: the next purchase reaches ProcessPurchase with an unsigned receipt.</summary>
		public static void LetNextPurchaseThrough() => letThrough = true;

		public void InitiatePurchase(Product product)
		{
			if (!letThrough) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); return; }
			letThrough = false;
			product.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"0\",\"Payload\":\"\"}";
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}
		public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
		/// <summary>
		/// Always answers false, where Unity IAP's Apple extension answers true when the restore
		/// succeeds.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) => callback(false);
	}
}

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string productID { get; }
		DateTime purchaseDate { get; }
		string transactionID { get; }
	}
	public class IAPSecurityException : Exception { public IAPSecurityException(string message) : base(message) { } }

	/// <summary>Holds no key, so it can verify no signature: every receipt is refused.</summary>
	public class CrossPlatformValidator
	{
		public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
		public IPurchaseReceipt[] Validate(string unityIAPReceipt) => throw new IAPSecurityException("Receipt signature cannot be verified: no store key");
	}
}

/// <summary>The generated holder of the Google Play key: it holds none here.</summary>
public static class GooglePlayTangle { public static byte[] Data() => new byte[0]; }
/// <summary>The generated holder of the Apple root certificate: it holds none here.</summary>
public static class AppleTangle { public static byte[] Data() => new byte[0]; }
