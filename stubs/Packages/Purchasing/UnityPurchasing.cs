// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that holds the products it was configured with and answers
// every purchase unpaid (OnPurchaseFailed, PaymentDeclined). Only a test's own FakeStore.PayNextPurchase() lets the
// next purchase through to the listener's ProcessPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    /// <summary>Never raised: the stand-in store always initializes.</summary>
    public enum InitializationFailureReason { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId => id;

        internal ProductDefinition(string id) { this.id = id; }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public bool availableToPurchase => true;

        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        private readonly List<Product> products = new List<Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition d in definitions) products.Add(new Product(d));
        }

        /// <summary>The product with that id, or null.</summary>
        public Product WithID(string id) => products.Find(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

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

    public interface IExtensionProvider { }

    public static class UnityPurchasing
    {
        /// <summary>Opens a store holding the builder's products and hands it to the listener.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore(listener, new ProductCollection(builder.products));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store handed out by UnityPurchasing.Initialize. Purchases are declined unless a test paid for the next one.</summary>
    public sealed class FakeStore : IStoreController, IExtensionProvider
    {
        private static bool payNext;
        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal FakeStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>Test hook: the next InitiatePurchase (on any store) is paid and reaches ProcessPurchase.</summary>
        public static void PayNextPurchase() => payNext = true;

        public void InitiatePurchase(Product product)
        {
            bool paid = payNext;
            payNext = false;
            Debug.Log($"[IAP] purchase of {product.definition.id}: {(paid ? "paid" : "declined")}");
            if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
