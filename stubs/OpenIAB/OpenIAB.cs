// Stand-in for the OpenIAB in-app billing plugin for Unity (namespace OnePF). It answers unpaid: init
// raises billingNotSupportedEvent, and queryInventory, purchaseProduct and consumeProduct raise their
// failed events, so OpenIABShopController stays "not supported" and no purchase ever succeeds.
// Only a test's own call to OpenIABStandIn.SetPaidForTest(true, ...) turns on a working store: init
// raises billingSupportedEvent, purchaseProduct of a mapped sku owns it and raises purchaseSucceededEvent,
// queryInventory reports the owned, not yet consumed purchases and the sku details the test gave, and
// consumeProduct removes the purchase. No start, setting or other code calls it.
// Every answer arrives as an OpenIABEventManager event on a later frame of the Unity player loop, as the
// plugin's answers come from the store after the call returns.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace OnePF
{
    public static class OpenIAB
    {
        public const string BillingNotAvailable = "Billing is not available in this build";
        public const int BillingUnavailableCode = 3;

        private static readonly HashSet<string> _mappedSkus = new HashSet<string>();
        private static readonly Dictionary<string, Purchase> _owned = new Dictionary<string, Purchase>();
        private static bool _bound;
        private static int _orders;

        public static void mapSku(string sku, string storeName, string storeSku)
        {
            _mappedSkus.Add(storeSku);
        }

        public static void init(Options options)
        {
            if (OpenIABStandIn.Paid)
            {
                _bound = true;
                OpenIABEventManager.PostBillingSupported();
            }
            else
            {
                OpenIABEventManager.PostBillingNotSupported(BillingNotAvailable);
            }
        }

        public static void unbindService()
        {
            _bound = false;
        }

        public static void queryInventory(string[] skus)
        {
            if (!_bound)
            {
                OpenIABEventManager.PostQueryInventoryFailed(BillingNotAvailable);
                return;
            }
            var inventory = new Inventory(OpenIABStandIn.SkuDetails, new Dictionary<string, Purchase>(_owned));
            OpenIABEventManager.PostQueryInventorySucceeded(inventory);
        }

        public static void purchaseProduct(string sku, string developerPayload)
        {
            if (!_bound)
            {
                OpenIABEventManager.PostPurchaseFailed(BillingUnavailableCode, BillingNotAvailable);
                return;
            }
            if (!_mappedSkus.Contains(sku) || _owned.ContainsKey(sku))
            {
                var error = _owned.ContainsKey(sku) ? "Item already owned: " + sku : "Unknown sku: " + sku;
                OpenIABEventManager.PostPurchaseFailed(-1, error);
                return;
            }
            _orders++;
            var purchase = new Purchase
            {
                Sku = sku,
                OrderId = "test-order-" + _orders,
                Token = Guid.NewGuid().ToString("N"),
                DeveloperPayload = developerPayload
            };
            _owned[sku] = purchase;
            OpenIABEventManager.PostPurchaseSucceeded(purchase);
        }

        public static void consumeProduct(Purchase purchase)
        {
            Purchase owned;
            if (!_bound || purchase == null || !_owned.TryGetValue(purchase.Sku, out owned) || owned.Token != purchase.Token)
            {
                var error = _bound ? "Purchase is not owned" : BillingNotAvailable;
                OpenIABEventManager.PostConsumePurchaseFailed(error);
                return;
            }
            _owned.Remove(purchase.Sku);
            OpenIABEventManager.PostConsumePurchaseSucceeded(owned);
        }

        /// <summary>Forgets purchases and binding; used by OpenIABStandIn.SetPaidForTest.</summary>
        internal static void Reset()
        {
            _owned.Clear();
            _bound = false;
        }
    }

    /// <summary>
    /// The test switch of this stand-in. The store answers unpaid until a test calls SetPaidForTest(true);
    /// nothing in the game, the host or a setting calls it.
    /// </summary>
    public static class OpenIABStandIn
    {
        internal static bool Paid { get; private set; }
        internal static readonly Dictionary<string, SkuDetails> SkuDetails = new Dictionary<string, SkuDetails>();

        /// <summary>
        /// For tests only: paid=true makes billing supported and purchases succeed; skuDetails are the prices
        /// queryInventory reports. paid=false restores the unpaid store. Either call drops owned purchases.
        /// </summary>
        public static void SetPaidForTest(bool paid, IEnumerable<SkuDetails> skuDetails = null)
        {
            Paid = paid;
            SkuDetails.Clear();
            if (paid && skuDetails != null)
            {
                foreach (var details in skuDetails)
                {
                    SkuDetails[details.Sku] = details;
                }
            }
            OpenIAB.Reset();
        }
    }

    public static class OpenIAB_Android
    {
        public const string STORE_GOOGLE = "google";
        public const string STORE_AMAZON = "amazon";
    }

    public static class OpenIAB_iOS
    {
        public const string STORE = "ios";
    }

    public enum OptionsVerifyMode
    {
        VERIFY_EVERYTHING
    }

    public class Options
    {
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
    }

    public class SkuDetails
    {
        public string Sku { get; set; }
        public string Price { get; set; }
        public string PriceValue { get; set; }
        public string CurrencyCode { get; set; }

        public override string ToString()
        {
            return string.Format("SkuDetails({0}: {1}, {2} {3})", Sku, Price, PriceValue, CurrencyCode);
        }
    }

    public class Purchase
    {
        public string Sku { get; set; }
        public string OrderId { get; set; }
        public string Token { get; set; }
        public string DeveloperPayload { get; set; }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    public class Inventory
    {
        private readonly Dictionary<string, SkuDetails> _skuDetails;
        private readonly Dictionary<string, Purchase> _purchases;

        public Inventory(Dictionary<string, SkuDetails> skuDetails, Dictionary<string, Purchase> purchases)
        {
            _skuDetails = new Dictionary<string, SkuDetails>(skuDetails);
            _purchases = purchases;
        }

        /// <summary>Null for a sku the store has no details for.</summary>
        public SkuDetails GetSkuDetails(string sku)
        {
            SkuDetails details;
            return _skuDetails.TryGetValue(sku, out details) ? details : null;
        }

        public Purchase GetPurchase(string sku)
        {
            Purchase purchase;
            return _purchases.TryGetValue(sku, out purchase) ? purchase : null;
        }

        public List<string> GetAllOwnedSkus()
        {
            return new List<string>(_purchases.Keys);
        }

        public override string ToString()
        {
            return string.Format("Inventory({0} sku details, {1} owned)", _skuDetails.Count, _purchases.Count);
        }
    }
}
