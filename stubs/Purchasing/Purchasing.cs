// Stand-in for the store (UnityEngine.Purchasing): no store server; it answers every purchase as
// unpaid, through OnPurchaseFailed, in a later frame. Nothing in it completes a purchase. Not
// Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        PaymentDeclined,
        Unknown
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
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

    /// <summary>
    /// Empty in this stub, unlike Unity's IExtensionProvider, which offers GetExtension&lt;T&gt;()
    /// for store-specific extensions.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductDefinition(string id, ProductType type)
        {
            this.id = storeSpecificId = id;
        }
    }

    // The store stand-in knows no prices or titles.
    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string localizedPriceString { get; } = "";
        public string localizedTitle { get; } = "";
        public string localizedDescription { get; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Always true in this stub, unlike Unity, where it depends on the store having returned
        /// the product.
        /// </summary>
        public bool availableToPurchase { get; } = true;
        public string receipt { get; }
        public string transactionID { get; }
        public Product(ProductDefinition definition, string transactionID = null, string receipt = null)
        {
            this.definition = definition;
            this.transactionID = transactionID;
            this.receipt = receipt;
        }
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(List<Product> all) { this.all = all; }
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule first) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product(new ProductDefinition(id, type)));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, ConfigurationBuilder builder)
            {
                this.listener = listener;
                products = new ProductCollection(builder.products);
            }
            public void InitiatePurchase(Product product)
            {
                Debug.Log("[store] asked for " + product.definition.id + ": not paid");
                Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            }
        }

        // The listener gets the store with the builder's products in a later frame.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // This stub never calls OnInitializeFailed; initialization always succeeds.
            Store store = new Store(listener, builder);
            Engine.Later(() => listener.OnInitialized(store, store));
        }
    }
}
