// Plain stand-in for Unity IAP (namespace UnityEngine.Purchasing): a store that has every product the game
// configures and answers at once. It takes no payment: a purchase fails as cancelled by the user. Only a test
// may make it pay (payForTest); then the product gets a receipt shaped like Unity IAP's on Google Play and the
// listener's ProcessPurchase is called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

// An empty namespace leaves nothing in the assembly, and a using of it from the game then fails: this public
// placeholder type (used by nothing) makes the namespace exist.
namespace UnityEngine.Purchasing.Extension
{
    public static class NamespacePlaceholder { }
}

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
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    // Store-specific ids of a product: store name to id.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                ids[store] = id;
        }

        internal string For(string store) => ids.TryGetValue(store, out string id) ? id : null;

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => ids.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id, string storeSpecificId)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions)
                all.Add(new Product(d) { availableToPurchase = true });
        }

        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() => instance;
    }

    public class ConfigurationBuilder
    {
        internal readonly StandInStore store = new StandInStore();
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        // A product added again with the same id replaces the first.
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.RemoveAll(p => p.id == id);
            products.Add(new ProductDefinition(id, storeIDs?.For("GooglePlay") ?? id));
            return this;
        }

        public T Configure<T>() => store is T t ? t : throw new ArgumentException("No configuration " + typeof(T).Name);
    }

    public static class UnityPurchasing
    {
        // Set only by a test: the store then pays for what is bought.
        internal static bool payForTest;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            builder.store.Open(listener, new ProductCollection(builder.products));
            listener.OnInitialized(builder.store, builder.store);
        }

        public static void ClearTransactionLog()
        {
            Debug.Log("store: transaction log cleared (the stand-in keeps none)");
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
    {
        private IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal void Open(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("store: no such product to buy");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!UnityPurchasing.payForTest)
            {
                Debug.Log("store: purchase of " + product.definition.id + " not paid (no store here)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                return;
            }
            Debug.Log("store: purchase of " + product.definition.id + " paid (test)");
            product.receipt = GooglePlayReceipt(product);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() => this is T t ? t : default;

        public void RestoreTransactions(Action<bool> callback)
        {
            Debug.Log("store: restore asked; nothing was bought before");
            callback(true);
        }

        // The stand-in checks no signatures, so the key is not kept.
        public void SetPublicKey(string key) { }

        // {"Store","TransactionID","Payload"}, Payload holding {"json","signature"} as a string, json holding the
        // Google Play purchase (purchaseToken last) as a string, quotes escaped with backslashes as Unity IAP does.
        private static string GooglePlayReceipt(Product product)
        {
            JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            string token = Guid.NewGuid().ToString("N") + "." + Guid.NewGuid().ToString("N");
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                ["orderId"] = "GPA." + token.Substring(0, 16),
                ["packageName"] = Application.identifier,
                ["productId"] = product.definition.storeSpecificId,
                ["purchaseTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["purchaseState"] = 0,
                ["purchaseToken"] = token,
            }, options);
            // the stand-in signs nothing
            string payload = JsonSerializer.Serialize(new Dictionary<string, string> { ["json"] = json, ["signature"] = "" }, options);
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["Store"] = "GooglePlay",
                ["TransactionID"] = token,
                ["Payload"] = payload,
            }, options);
        }
    }
}
