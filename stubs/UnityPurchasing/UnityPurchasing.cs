// Stands in for Unity Purchasing (UnityEngine.Purchasing), the billing service. It is a store that
// answers UNPAID: initialization succeeds with the configured products (their ids, a plain price
// string), every purchase fails with PaymentDeclined, a restore finds nothing. Only a test's own
// call to FakeStore.MarkPaid(productId) lets the next purchase of that product succeed (through
// IStoreListener.ProcessPurchase). Nothing else - no setting, file, environment variable or date -
// can mark a product paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }
    public enum PurchaseProcessingResult { Complete, Pending }

    /// <summary>The test store's own controls. TESTS ONLY: the game never calls these.</summary>
    public static class FakeStore
    {
        static readonly HashSet<string> paid = new HashSet<string>();
        internal static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>The price string every product's metadata carries.</summary>
        public static string Price = "$0.99";

        /// <summary>Tests only: the next purchase of <paramref name="productId"/> is paid and succeeds.</summary>
        public static void MarkPaid(string productId) { paid.Add(productId); }

        /// <summary>Tests only: forget paid marks and products owned through them.</summary>
        public static void Reset() { paid.Clear(); owned.Clear(); }

        internal static bool TakePaid(string productId) { return paid.Remove(productId); }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    class GooglePlayConfiguration : IGooglePlayConfiguration
    {
        public void SetPublicKey(string key) { }
    }

    /// <summary>A product's ids in particular stores: { { "id", "GooglePlay" } }.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) byStore[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        readonly GooglePlayConfiguration googlePlay = new GooglePlayConfiguration();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            string storeId = storeIDs != null && storeIDs.Any(p => p.Key == "GooglePlay") ? storeIDs.First(p => p.Key == "GooglePlay").Value : id;
            products.Add(new ProductDefinition(id, storeId, type));
            return this;
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            if (googlePlay is T config) return config;
            throw new NotSupportedException("No store configuration " + typeof(T).Name);
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id; this.storeSpecificId = storeSpecificId; this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }

        public ProductMetadata(string priceString, string title, string description)
        {
            localizedPriceString = priceString; localizedTitle = title; localizedDescription = description;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition; this.metadata = metadata; availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        readonly Product[] products;
        internal ProductCollection(IEnumerable<Product> products) { this.products = products.ToArray(); }

        public Product[] all { get { return products; } }
        /// <summary>The product with this id (or this store-specific id), or null.</summary>
        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id) ?? products.FirstOrDefault(p => p.definition.storeSpecificId == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class UnityPurchasing
    {
        /// <summary>Set the store up with the builder's products and call the listener back: OnInitialized,
        /// or OnInitializeFailed(NoProductsAvailable) when none was configured.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0) { listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable); return; }
            var store = new TestStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store behind the controller: purchases fail unless FakeStore marked them paid.</summary>
    class TestStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;
        public ProductCollection products { get; private set; }

        internal TestStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            products = new ProductCollection(definitions.Select(d => new Product(d, new ProductMetadata(FakeStore.Price, d.id, ""))));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !products.all.Contains(product))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!FakeStore.TakePaid(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            if (product.definition.type != ProductType.Consumable) FakeStore.owned.Add(product.definition.id);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            if (this is T extension) return extension;
            throw new NotSupportedException("No store extension " + typeof(T).Name);
        }

        /// <summary>Hands back, through ProcessPurchase, the non-consumables bought in this run (only
        /// ever through FakeStore.MarkPaid), then reports that the restore ran.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product p in products.all.Where(p => FakeStore.owned.Contains(p.definition.id)).ToList())
                listener.ProcessPurchase(new PurchaseEventArgs(p));
            callback?.Invoke(true);
        }
    }
}
