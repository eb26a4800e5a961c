// Stand-in for Unity IAP (UnityEngine.Purchasing): products and their metadata, the configuration builder,
// UnityPurchasing.Initialize and a store controller over a stand-in store. The store lists the products it was
// configured with; a purchase answers unpaid (OnPurchaseFailed) unless a test sets StandInStore.PayNext.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelledPurchase,
		PaymentDeclined, DuplicateTransaction, Unknown
	}

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public class ProductDefinition
	{
		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}

		public ProductDefinition(string id, ProductType type) : this(id, id, type) { }

		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }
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

		public string localizedPriceString { get; internal set; }
		public string localizedTitle { get; internal set; }
		public string localizedDescription { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
		public decimal localizedPrice { get; internal set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition, ProductMetadata metadata)
		{
			this.definition = definition;
			this.metadata = metadata;
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string transactionID { get; internal set; }
		/// <summary>Unity's receipt JSON: {"Store","TransactionID","Payload"}; null until bought.</summary>
		public string receipt { get; internal set; }
		public bool hasReceipt => !string.IsNullOrEmpty(receipt);
	}

	public class ProductCollection
	{
		private readonly List<Product> _products;

		internal ProductCollection(List<Product> products) { _products = products; }

		public Product[] all => _products.ToArray();
		public HashSet<Product> set => new HashSet<Product>(_products);

		public Product WithID(string id) { return _products.FirstOrDefault(p => p.definition.id == id); }
		public Product WithStoreSpecificID(string id) { return _products.FirstOrDefault(p => p.definition.storeSpecificId == id); }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
		public Product purchasedProduct { get; private set; }
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void InitiatePurchase(string productId);
		void InitiatePurchase(Product product, string payload);
		void InitiatePurchase(string productId, string payload);
		void ConfirmPendingPurchase(Product product);
		void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
	}

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IGooglePlayStoreExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public enum AppStore { NotSpecified, GooglePlay, AmazonAppStore, AppleAppStore, fake }

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return _instance; }
		/// <summary>
		/// The androidStore argument is ignored in this stub and appStore is always fake, unlike
		/// Unity IAP, where the argument picks the Android store the module targets.
		/// </summary>
		public static StandardPurchasingModule Instance(AppStore androidStore) { return _instance; }
		public AppStore appStore => AppStore.fake;
	}

	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> _ids = new Dictionary<string, string>();
		public void Add(string id, params string[] stores) { foreach (var s in stores) _ids[s] = id; }
		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return _ids.GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return _ids.GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		private readonly HashSet<ProductDefinition> _products = new HashSet<ProductDefinition>();

		private ConfigurationBuilder() { }

		/// <summary>
		/// The purchasing modules are ignored in this stub, while in Unity IAP they supply the
		/// store configuration the builder works with.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		public HashSet<ProductDefinition> products => _products;

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			return AddProduct(id, type, null);
		}

		/// <summary>
		/// storeIDs is ignored in this stub, so storeSpecificId always equals id; in Unity IAP the
		/// IDs map gives each store its own product id.
		/// </summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			_products.RemoveWhere(p => p.id == id);
			_products.Add(new ProductDefinition(id, type));
			return this;
		}

		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
		{
			foreach (var p in products) AddProduct(p.id, p.type);
			return this;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>The stand-in store answers at once: the listener gets OnInitialized with the configured products.</summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new StandInStore(listener, builder.products);
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			listener.OnInitialized(store, store);
		}
	}

	/// <summary>
	/// The stand-in store: lists the configured products with a stand-in price, and answers every purchase
	/// unpaid (PaymentDeclined) unless a test's own call set <see cref="PayNext"/>, which the next purchase consumes.
	/// </summary>
	public sealed class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
	{
		/// <summary>Only tests set this: the next purchase is paid. Cleared by that purchase.</summary>
		public static bool PayNext;

		private readonly IStoreListener _listener;
		private readonly List<Product> _products;
		private readonly List<Product> _pending = new List<Product>();
		private bool _purchasing;

		internal StandInStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			_listener = listener;
			_products = definitions.Select((d, i) => new Product(d, PriceFor(d, i))).ToList();
			products = new ProductCollection(_products);
		}

		/// <summary>Stand-in store listing: the product id as title, prices 0.99, 1.99, ... USD in configuration order.</summary>
		private static ProductMetadata PriceFor(ProductDefinition definition, int index)
		{
			var price = 0.99m + index;
			var text = price.ToString("0.00", CultureInfo.InvariantCulture);
			return new ProductMetadata("$" + text, definition.id, string.Empty, "USD", price);
		}

		public ProductCollection products { get; private set; }

		public void InitiatePurchase(Product product) { InitiatePurchase(product, string.Empty); }
		public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId), string.Empty); }
		public void InitiatePurchase(string productId, string payload) { InitiatePurchase(products.WithID(productId), payload); }

		public void InitiatePurchase(Product product, string payload)
		{
			if (product == null || !_products.Contains(product))
			{
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
				return;
			}
			if (_purchasing || _pending.Contains(product))
			{
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending);
				return;
			}
			var paid = PayNext;
			PayNext = false;
			if (!paid)
			{
				_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			var transactionId = Guid.NewGuid().ToString("N");
			product.transactionID = transactionId;
			product.receipt = Receipt(product, transactionId);
			_purchasing = true;
			PurchaseProcessingResult result;
			try
			{
				result = _listener.ProcessPurchase(new PurchaseEventArgs(product));
			}
			finally
			{
				_purchasing = false;
			}
			if (result == PurchaseProcessingResult.Pending) _pending.Add(product);
		}

		/// <summary>A Google-Play-shaped receipt: the Payload holds the purchase JSON and its signature.</summary>
		private static string Receipt(Product product, string transactionId)
		{
			var purchase = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object>
			{
				{ "orderId", transactionId },
				{ "packageName", Application.identifier },
				{ "productId", product.definition.id },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
				{ "purchaseState", 0 },
				{ "purchaseToken", transactionId }
			});
			// The signature is left empty, whereas a real Google Play receipt carries the store's
			// signature over the json string.
			var payload = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object>
			{
				{ "json", purchase },
				{ "signature", string.Empty }
			});
			return Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object>
			{
				{ "Store", "StandInStore" },
				{ "TransactionID", transactionId },
				{ "Payload", payload }
			});
		}

		public void ConfirmPendingPurchase(Product product) { _pending.Remove(product); }

		/// <summary>
		/// This stub answers at once and calls successCallback even for an empty set, and
		/// failCallback is never called; Unity IAP fetches from the store asynchronously and
		/// reports failures through failCallback.
		/// </summary>
		public void FetchAdditionalProducts(HashSet<ProductDefinition> additional, Action successCallback, Action<InitializationFailureReason> failCallback)
		{
			for (var i = 0; i < additional.Count; i++)
			{
				var d = additional.ElementAt(i);
				if (products.WithID(d.id) == null) _products.Add(new Product(d, PriceFor(d, _products.Count)));
			}
			successCallback?.Invoke();
		}

		public T GetExtension<T>() where T : IStoreExtension { return this is T t ? t : default(T); }

		/// <summary>Nothing was ever paid on this stand-in store, so a restore succeeds with nothing to restore.</summary>
		public void RestoreTransactions(Action<bool> callback) { callback?.Invoke(true); }
	}
}
