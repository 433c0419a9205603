// Stand-in for Unity IAP (namespaces UnityEngine.Purchasing and UnityEngine.Purchasing.Extension), with the members
// the game calls. It answers unpaid: UnityPurchasing.Initialize makes the store with the products the builder was
// given and reports OnInitialized, but InitiatePurchase reports OnPurchaseFailed (PaymentDeclined) and no purchase
// ever succeeds; Apple's RestoreTransactions reports false. Only a test's own call to
// UnityPurchasingStandIn.SetPaidForTest(true) makes InitiatePurchase hand the product to ProcessPurchase with a new
// transaction id. No start, setting or other code calls it. Each answer arrives on a later frame of the player loop,
// as the store's answers come after the call returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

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

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; private set; }

        public string storeSpecificId { get; private set; }

        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; internal set; }

        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Product metadata is fixed here: the currency code is always USD, localizedPrice
            // stays 0 and availableToPurchase is always true. Unity IAP fills these from the
            // store's product listing.
            metadata = new ProductMetadata { isoCurrencyCode = "USD" };
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly Product[] _products;

        internal ProductCollection(Product[] products)
        {
            _products = products;
        }

        public Product[] all
        {
            get { return _products; }
        }

        public Product WithID(string id)
        {
            return _products.FirstOrDefault(product => product.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    /// <summary>
    /// A product's id in each store: `new IDs {{ "store-id", AppleAppStore.Name, GooglePlay.Name }}`.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> _storeIds = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (var store in stores)
            {
                _storeIds[store] = id;
            }
        }

        internal string GetStoreId(string fallback)
        {
            // The store id is taken from whichever entry the dictionary enumerates first, whatever
            // the platform. Unity IAP uses the id given for the store in use.
            return _storeIds.Values.FirstOrDefault() ?? fallback;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _storeIds.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            // The modules are ignored; the builder only collects product definitions.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.Add(new ProductDefinition(id, storeIDs != null ? storeIDs.GetStoreId(id) : id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, builder.Products.Select(definition => new Product(definition)).ToArray());
            StandInStore.Post(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>
    /// The test switch of this stand-in. The store answers unpaid until a test calls SetPaidForTest(true); nothing in
    /// the game, the host or a setting calls it.
    /// </summary>
    public static class UnityPurchasingStandIn
    {
        internal static bool Paid { get; private set; }

        /// <summary>
        /// For tests only: paid=true makes purchases succeed; paid=false restores the unpaid store.
        /// </summary>
        public static void SetPaidForTest(bool paid)
        {
            Paid = paid;
        }
    }

    internal class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static readonly Queue<Action> _pending = new Queue<Action>();
        private static Dispatcher _dispatcher;
        private static int _transactions;

        private readonly IStoreListener _listener;

        public StandInStore(IStoreListener listener, Product[] products)
        {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (!UnityPurchasingStandIn.Paid)
            {
                Post(() => _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
                return;
            }
            _transactions++;
            product.transactionID = "test-transaction-" + _transactions;
            // The PurchaseProcessingResult that ProcessPurchase returns is discarded, so a Pending
            // answer is never delivered again here. Unity IAP keeps a pending purchase and hands
            // it to ProcessPurchase again on a later initialization until it is confirmed.
            Post(() => _listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T) (object) this;
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            Post(() => callback(false));
        }

        internal static void Post(Action answer)
        {
            if (_dispatcher == null)
            {
                _pending.Clear();
                var holder = new GameObject("UnityPurchasingStandIn");
                Object.DontDestroyOnLoad(holder);
                _dispatcher = holder.AddComponent<Dispatcher>();
            }
            _pending.Enqueue(answer);
        }

        private class Dispatcher : MonoBehaviour
        {
            private void Update()
            {
                while (_pending.Count > 0)
                {
                    _pending.Dequeue()();
                }
            }

            private void OnDestroy()
            {
                if (_dispatcher == this)
                {
                    _dispatcher = null;
                }
            }
        }
    }
}

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}
