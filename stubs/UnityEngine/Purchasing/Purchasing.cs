// Stands in for Unity IAP (UnityEngine.Purchasing): a local store that answers every purchase unpaid unless a test pays it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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
        void ConfirmPendingPurchase(Product product);
    }

    /// <summary>
    /// Unity's IExtensionProvider hands out store extensions through GetExtension; this one has no
    /// members.
    /// </summary>
    public interface IExtensionProvider
    {
    }

    public interface IPurchasingModule
    {
    }

    public partial class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public partial class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public partial class ConfigurationBuilder
    {
        public List<ProductDefinition> products { get; } = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored here, whereas Unity uses them to choose the store.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, id, type));
            return this;
        }
    }

    public partial class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }
    }

    public partial class ProductCollection
    {
        readonly List<Product> list;

        internal ProductCollection(List<Product> list)
        {
            this.list = list;
        }

        public Product WithStoreSpecificID(string id)
        {
            return list.Find(p => p.definition.storeSpecificId == id);
        }
    }

    public partial class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    /// <summary>
    /// The store this machine has: no payment service, so every purchase the code starts is declined;
    /// a test pays one with Pay, as a store delivers a bought product.
    /// </summary>
    public partial class PurchasingManager : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;

        public ProductCollection products { get; private set; }
        public List<Product> PendingPurchases { get; } = new List<Product>();

        internal PurchasingManager(IStoreListener listener, List<Product> list)
        {
            this.listener = listener;
            products = new ProductCollection(list);
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public void Pay(string storeSpecificId, string transactionId, string receipt)
        {
            var product = products.WithStoreSpecificID(storeSpecificId);
            product.transactionID = transactionId;
            product.receipt = receipt;
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
            {
                PendingPurchases.Add(product);
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            PendingPurchases.Remove(product);
        }
    }

    public static partial class UnityPurchasing
    {
        /// <summary>The store of the last Initialize that succeeded.</summary>
        public static PurchasingManager Store { get; private set; }

        /// <summary>
        /// Unity answers Initialize later, once the store has replied. Here OnInitialized or
        /// OnInitializeFailed runs before Initialize returns, so the listener must be ready for the
        /// callback while its own Initialize call is still on the stack.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var list = builder.products.ConvertAll(d => new Product(d) { availableToPurchase = true });
            Store = new PurchasingManager(listener, list);
            listener.OnInitialized(Store, Store);
        }
    }
}
