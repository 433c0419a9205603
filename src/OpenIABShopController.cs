/*
 * Runs in-app purchases through OpenIAB. TryInit reads store and item configuration from a
 * Resources JSON file, maps each item id as its own SKU, and starts billing. When billing is
 * supported, an inventory query caches SKU details for the price getters and sends each owned
 * purchase to the injected IPaymentCheck. A new purchase is also checked first. The product is
 * consumed only after the check finishes, and OnItemPurchaseSucceded is raised only after a
 * successful consume, with the stored check result attached. Between the check and the consume,
 * results wait in _checkedPayments.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Helpers;
using JsonObject;
using Payment.Events;
using Rewards;
using Rewards.RewardRepos;
using Typing;
using Windows;
using Zenject;
using System.Linq;

/// <summary>
/// One store entry from the configuration file, filled by ReadFromJson.
/// </summary>
public class ItemStore
{
    public StoreTypes Type;

    public string PublicKey;

    public ItemStore()
    {
    }

    public void ReadFromJson(JSON jsonObject)
    {
        var typeString = jsonObject.ToString("type");
        // Enum.Parse is case-sensitive and throws when "type" is missing or not a StoreTypes name,
        // so one bad store entry stops the whole configuration load.
        Type = (StoreTypes)Enum.Parse(typeof(StoreTypes), typeString);
        PublicKey = jsonObject.ToString("key");
    }
}

/// <summary>
/// Реализация контроллера покупок для OpenIAB
/// </summary>
public class OpenIABShopController : IShopController, IInitializable, IDisposable
{
    public event Action<PurchaseData> OnItemPurchaseSucceded;
    public event Action<ShopItemType> OnItemPurchaseFailed;
    public event Action<string, OnePF.Purchase, ShopItemType> OnItemConsumePurchaseFailed;
    public event Action<PurchaseData> OnItemCheckFailed;
    public event Action<bool, bool> OnQueryInventoryFinished;

    /// <summary>
    /// SKU details keyed by SKU id. TryInit creates it empty, and only onQueryInventorySucceeded
    /// fills it; entries can be null. While it is null, TryInit has not run and the store getters
    /// return their empty defaults.
    /// </summary>
    public Dictionary<string, OnePF.SkuDetails> AllItems { get; private set; }
    /// <summary>
    /// Configured items in file order; _sku holds their ids at the same indexes.
    /// </summary>
    private List<ShopItem> Items;
    private List<ItemStore> Stores;
    private string[] _sku;

    // flags
    private bool _skuMapped;
    /// <summary>
    /// Set when OpenIAB.init is called and cleared by either billing callback; while it is set,
    /// RestorePurchases and QueryInventory refuse to query and TryInit does not init again.
    /// </summary>
    private bool _isInitInProcess;
    private bool _isSupported;

    // errors

    private string _purchaseError;

    // current purchase info

    private ShopItemType _currentItem;
    private IPaymentCheck _paymentCheck;
    /// <summary>
    /// Check results waiting for their consume. The first TryInit creates it, each finished check
    /// appends to it, and AddPaymentCheckResult removes entries one at a time.
    /// </summary>
    private List<IPaymentCheckResult> _checkedPayments;
    /// <summary>
    /// Set only by onPurchaseSucceded and handed on by onConsumePurchaseFailed.
    /// </summary>
    private OnePF.Purchase _currentPurchase;

    public OpenIABShopController(IPaymentCheck paymentCheck)
    {
        _paymentCheck = paymentCheck;
    }

    public void Initialize()
    {
        // Configuration and init come before the handlers are attached; Dispose detaches exactly
        // this set and then unbinds the billing service.
        TryInit();
        _paymentCheck.OnPaymentCheckFinished += onPaymentCheckFinished;
        OpenIABEventManager.billingSupportedEvent += onBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent += onBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent += onQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent += onQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent += onPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent += onPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent += onConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent += onConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent += onTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent += onRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent += onRestoreFailed;
    }

    public void Dispose()
    {
        _paymentCheck.OnPaymentCheckFinished -= onPaymentCheckFinished;
        OpenIABEventManager.billingSupportedEvent -= onBillingSupported;
        OpenIABEventManager.billingNotSupportedEvent -= onBillingNotSupported;
        OpenIABEventManager.queryInventorySucceededEvent -= onQueryInventorySucceeded;
        OpenIABEventManager.queryInventoryFailedEvent -= onQueryInventoryFailed;
        OpenIABEventManager.purchaseSucceededEvent -= onPurchaseSucceded;
        OpenIABEventManager.purchaseFailedEvent -= onPurchaseFailed;
        OpenIABEventManager.consumePurchaseSucceededEvent -= onConsumePurchaseSucceeded;
        OpenIABEventManager.consumePurchaseFailedEvent -= onConsumePurchaseFailed;
        OpenIABEventManager.transactionRestoredEvent -= onTransactionRestored;
        OpenIABEventManager.restoreSucceededEvent -= onRestoreSucceeded;
        OpenIABEventManager.restoreFailedEvent -= onRestoreFailed;
        OnePF.OpenIAB.unbindService();
    }

    public void TryInit()
    {
        // Mapping runs once per controller instance, so later calls keep the configuration read
        // the first time.
        if (!_skuMapped)
        {
            ReadJson();
            // The checked-results list is created here, so onPaymentCheckFinished depends on
            // TryInit having run.
            _checkedPayments = new List<IPaymentCheckResult>();
            _sku = new string[Items.Count];
            AllItems = new Dictionary<string, OnePF.SkuDetails>(Items.Count);
            for (var i = 0; i < Items.Count; i++)
            {
                // Each item id serves as the SKU in the Google, Amazon and iOS stores, so the
                // configured id must equal the product id in each of them.
                OnePF.OpenIAB.mapSku(Items[i].Id, OnePF.OpenIAB_Android.STORE_GOOGLE, Items[i].Id);
                OnePF.OpenIAB.mapSku(Items[i].Id, OnePF.OpenIAB_Android.STORE_AMAZON, Items[i].Id);
                OnePF.OpenIAB.mapSku(Items[i].Id, OnePF.OpenIAB_iOS.STORE, Items[i].Id);
                _sku[i] = Items[i].Id;
            }
            _skuMapped = true;
        }
        // Init runs only when neither pending nor supported. A call after onBillingNotSupported
        // therefore retries init, while calls after onBillingSupported do nothing.
        if (!_isInitInProcess && !_isSupported)
        {
            var options = new OnePF.Options();
            options.verifyMode = OnePF.OptionsVerifyMode.VERIFY_EVERYTHING;
            // Only Google entries add a public key; entries of other store types are read but
            // ignored here.
            foreach (var store in Stores)
            {
                switch (store.Type)
                {
                    case StoreTypes.Google:
                        options.storeKeys.Add(OnePF.OpenIAB_Android.STORE_GOOGLE, store.PublicKey);
                        break;
                }
            }
            // _isInitInProcess stays true until onBillingSupported or onBillingNotSupported clears
            // it.
            OnePF.OpenIAB.init(options);
            _isInitInProcess = true;
        }
    }

    /// <summary>
    /// Returns false without querying while billing is unsupported or init is pending. Unlike
    /// QueryInventory, it queries all configured SKUs even when details are cached, so each call
    /// sends every owned purchase to the payment check again.
    /// </summary>
    public bool RestorePurchases()
    {
        if (!_isSupported)
        {
            Log.Info("ShopController.LoadPrices: Payment system NOT SUPPORTED!", LogContext.Default);
            return false;
        }
        if (_isInitInProcess)
        {
            Log.Info("ShopController.LoadPrices: Init in process", LogContext.Default);
            return false;
        }

        OnePF.OpenIAB.queryInventory(_sku);
        return true;
    }

    /// <summary>
    /// Does nothing when billing is unsupported or no configured item has the type. Otherwise it
    /// remembers the type for the failure callbacks and starts the store purchase with an empty
    /// payload; the outcome arrives in onPurchaseSucceded or onPurchaseFailed.
    /// </summary>
    public void PurchaseItem(ShopItemType type)
    {
        if (!_isSupported)
        {
            return;
        }
        if (Items.Any(x => x.Type == type))
        {
            var shopItem = Items.FirstOrDefault(x => x.Type == type);
            if (shopItem != null)
            {
                _currentItem = type;
                OnePF.OpenIAB.purchaseProduct(shopItem.Id, string.Empty);
            }
            else
            {
                Debug.LogError("Unknown shop type: " + type);
            }
        }
    }

    public void QueryInventory()
    {
        if (!_isSupported)
        {
            Debug.LogError("ShopController.LoadPrices: Payment system NOT SUPPORTED!");
            return;
        }
        if (_isInitInProcess)
        {
            Debug.LogError("ShopController.LoadPrices: Init in process");
            return;
        }
        // Queries only while AllItems is empty, so details are fetched once per controller; a
        // failed query leaves it empty, and a later call tries again.
        if (AllItems.Count == 0)
        {
            OnePF.OpenIAB.queryInventory(_sku);
        }
    }

    /// <summary>
    /// Needs AllItems to exist but reads only the configuration: returns the id of the first item
    /// of the type, or an empty string.
    /// </summary>
    public string GetIdForItem(ShopItemType type)
    {
        var result = string.Empty;

        if (AllItems != null)
        {
            foreach (var item in Items)
            {
                if (item.Type == type)
                {
                    return item.Id;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the store's formatted price for the first item of the type that has cached details;
    /// empty before a successful query, or when the store returned no details.
    /// </summary>
    public string GetPriceForItem(ShopItemType type)
    {
        var result = string.Empty;

        if (AllItems != null)
        {
            foreach (var item in Items)
            {
                if (item.Type == type && AllItems.ContainsKey(item.Id) && AllItems[item.Id] != null)
                {
                    result = AllItems[item.Id].Price;
                    break;
                }
            }
        }

        return result;
    }

    public double GetPriceValueForItem(ShopItemType type)
    {
        var result = 0d;

        if (AllItems != null)
        {
            // The loop continues past a match, so with several items of one type the last one with
            // details decides. TryParse uses the current culture and sets result to 0 on failure;
            // a PriceValue of "abc" logs an error and yields 0.
            foreach (var item in Items)
            {
                if (item.Type == type && AllItems.ContainsKey(item.Id) && AllItems[item.Id] != null &&
                    !double.TryParse(AllItems[item.Id].PriceValue, out result))
                {
                    Debug.LogError(string.Format("cannot parse price for item {0}, priceValue: {1}", item.Id,
                        AllItems[item.Id].PriceValue));
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the store currency code of the first item of the type with cached details, otherwise
    /// empty.
    /// </summary>
    public string GetCurrencyCodeForItem(ShopItemType type)
    {
        var result = string.Empty;

        if (AllItems != null)
        {
            foreach (var item in Items)
            {
                if (item.Type == type && AllItems.ContainsKey(item.Id) && AllItems[item.Id] != null)
                {
                    return AllItems[item.Id].CurrencyCode;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The Default getters read only configured values, so they work before any inventory query,
    /// but they need TryInit to have filled Items.
    /// </summary>
    public string GetDefaultPriceForItem(ShopItemType type)
    {
        foreach (var item in Items)
        {
            if (item.Type == type)
            {
                return item.DefaultPrice;
            }
        }

        return string.Empty;
    }

    public double GetDefaultPriceValueForItem(ShopItemType type)
    {
        foreach (var item in Items)
        {
            if (item.Type == type)
            {
                return item.DefaultPriceValue;
            }
        }

        return 0;
    }

    public string GetDefaultCurrencyCodeForItem(ShopItemType type)
    {
        foreach (var item in Items)
        {
            if (item.Type == type)
            {
                return item.DefaultCurrencyCode;
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns null when no configured item has the type.
    /// </summary>
    public Dictionary<RewardType, int> GetRewardForPurchase(ShopItemType type)
    {
        foreach (var shopItem in Items)
        {
            if (shopItem.Type == type)
            {
                return shopItem.Rewards;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on SKU rather than type, narrows the configured double to float, and returns 0 for
    /// SKUs missing from the configuration.
    /// </summary>
    private float GetDefaultPriceForPurchase(OnePF.Purchase purchase)
    {
        foreach (var item in Items)
        {
            if (purchase.Sku == item.Id)
            {
                return (float)item.DefaultPriceValue;
            }
        }

        return 0;
    }

    private void onQueryInventorySucceeded(OnePF.Inventory inventory)
    {
        // A null inventory returns here without raising OnQueryInventoryFinished.
        if (inventory == null)
        {
            Log.Info("onQueryInventorySucceeded: inventory is null", LogContext.Default);
            return;
        }

        foreach (var t in _sku)
        {
            // Only SKUs not yet cached are added, null details included, so the first value stored
            // for an SKU is never replaced.
            if (!AllItems.ContainsKey(t))
            {
                AllItems.Add(t, inventory.GetSkuDetails(t));
                if (inventory.GetSkuDetails(t) == null)
                {
                    Log.Info(string.Format("inventory.GetSkuDetails({0}) is Null", t), LogContext.Default);
                }
                else
                {
                    Log.Info(inventory.GetSkuDetails(t).ToString(), LogContext.Default);
                }
            }
        }
        var all = inventory.GetAllOwnedSkus();
        Log.Info("Query inventory succeeded: " + inventory, LogContext.Default);
        // With a check that completes synchronously, such as DefaultPaymentCheck,
        // onPaymentCheckFinished and the consume request run inside this loop, before the finished
        // event below.
        foreach (var sku in all)
        {
            var purchase = inventory.GetPurchase(sku);
            var data = new OpenIabPaymentCheckItem(inventory.GetPurchase(sku), GetDefaultPriceForPurchase(purchase),
                GetShopTypeForPurchase(purchase));
            _paymentCheck.CheckPayment(data);
            Log.Info("==> Purchase restored: " + sku, LogContext.Default);
        }


        // The second argument tells whether anything was sent for checking: two owned SKUs give
        // (true, true), none give (true, false).
        FireOnQueryInventoryFinished(true, all.Count > 0);
    }

    /// <summary>
    /// SKUs missing from the configuration map to CoinsPackage1.
    /// </summary>
    private ShopItemType GetShopTypeForPurchase(OnePF.Purchase purchase)
    {
        foreach (var item in Items)
        {
            if (purchase.Sku == item.Id)
            {
                return item.Type;
            }
        }
        return ShopItemType.CoinsPackage1;
    }

    private void onBillingSupported()
    {
        // Both flags must change before QueryInventory, which returns early while init is pending
        // or billing is unsupported.
        _isSupported = true;
        _isInitInProcess = false;
        QueryInventory();
    }

    private void onBillingNotSupported(string error)
    {
        Debug.LogWarning("ShopController. Billing not supported: " + error);
        // Clearing the pending flag lets a later TryInit retry init; the error text is kept in
        // _purchaseError.
        _isInitInProcess = false;
        _isSupported = false;
        _purchaseError = error;
    }

    private void onQueryInventoryFailed(string error)
    {
        Debug.LogWarning("Query inventory failed: " + error);
        // Reports (false, false): the query failed and no purchase was sent for checking.
        FireOnQueryInventoryFinished(false, false);
    }

    private void onPurchaseSucceded(OnePF.Purchase purchase)
    {
        Log.Info("Purchase success", LogContext.OpenIAB);
        // No consume here: consuming waits until onPaymentCheckFinished receives this purchase's
        // check result.
        _currentPurchase = purchase;
        var data = new OpenIabPaymentCheckItem(purchase, GetDefaultPriceForPurchase(purchase), GetShopTypeForPurchase(purchase));
        _paymentCheck.CheckPayment(data);
    }

    private void onPaymentCheckFinished(IPaymentCheckResult checkResult)
    {
        var checkItem = checkResult.GetItem() as OpenIabPaymentCheckItem;
        // Every result is stored, including failed ones and ones whose item is not an
        // OpenIabPaymentCheckItem; only AddPaymentCheckResult removes entries.
        _checkedPayments.Add(checkResult);
        if (checkItem != null)
        {
            var checkCode = checkResult.GetCode();
            // Only HttpError and Timeout count as failures; any other code, Success or not, leads
            // to consuming the product.
            if (checkCode == PaymentCheckResultCode.HttpError || checkCode == PaymentCheckResultCode.Timeout)
            {
                Log.Info("Check failed - " + checkCode, LogContext.OpenIAB);

                foreach (var item in Items)
                {
                    if (item.Id == checkItem.Sku)
                    {
                        // The purchase is not consumed in this branch; listeners get its data with
                        // Checked set and the failing result attached.
                        var data = GeneratePurchaseData(item, checkItem.GetPurchase());
                        data.Checked = true;
                        data.CheckResult = checkResult;
                        FireOnItemCheckFailed(data);
                        break;
                    }
                }
            }
            else
            {
                /// true for all data codes
                Log.Info("Check success - start consume!", LogContext.OpenIAB);
                OnePF.OpenIAB.consumeProduct(checkItem.GetPurchase());
            }
        }

        // Published for every finished check, whatever its code or item type.
        EventPublisher.Publish(new PaymentCheckFinished(checkResult));
    }

    /// <summary>
    /// Checked and CheckResult keep their defaults here; callers set them.
    /// </summary>
    private PurchaseData GeneratePurchaseData(ShopItem shopItem, OnePF.Purchase purchase)
    {
        return new PurchaseData()
        {
            Type = shopItem.Type,
            Sku = purchase.Sku,
            Token = purchase.Token,
            TransactionID = purchase.OrderId
        };
    }

    private void onPurchaseFailed(int errorCode, string error)
    {
        Debug.LogWarning("Purchase failed: " + error);
        // The store callback names no item, so the type from the latest PurchaseItem call is
        // reported.
        FireOnItemPurchaseFailed(_currentItem);
    }

    private void onConsumePurchaseSucceeded(OnePF.Purchase purchase)
    {
        Log.Info("Consume purchase succeded: " + purchase.Serialize(), LogContext.OpenIAB);
        // Only SKUs found in the configuration raise OnItemPurchaseSucceded; the matching check
        // result is attached before the event fires.
        foreach (var item in Items)
        {
            if (item.Id == purchase.Sku)
            {
                var data = GeneratePurchaseData(item, purchase);
                AddPaymentCheckResult(data, purchase);
                FireOnItemPurchaseSucceded(data);
                break;
            }
        }
    }

    /// <summary>
    /// Takes the oldest stored result whose item product id equals the purchase SKU; two results
    /// for one SKU are attached in the order their checks finished. With no match, Checked stays
    /// false and Remove(null) changes nothing, because onPaymentCheckFinished dereferences each
    /// result before storing it.
    /// </summary>
    private void AddPaymentCheckResult(PurchaseData purchaseData, OnePF.Purchase purchase)
    {
        IPaymentCheckResult checkResult = null;
        foreach (var paymentCheckResult in _checkedPayments)
        {
            if (paymentCheckResult.GetItem().GetProductId() == purchase.Sku)
            {
                checkResult = paymentCheckResult;
                break;
            }
        }
        if (checkResult != null)
        {
            purchaseData.Checked = true;
            purchaseData.CheckResult = checkResult;
        }
        _checkedPayments.Remove(checkResult);
    }

    private void onConsumePurchaseFailed(string error)
    {
        Debug.LogWarning("Consume purchase failed: " + error);
        // The purchase and type come from the latest onPurchaseSucceded and PurchaseItem calls,
        // not from the consume that failed.
        FireOnItemConsumePurchaseFailed(error, _currentPurchase, _currentItem);
    }

    /// <summary>
    /// The three restore callbacks only log.
    /// </summary>
    private void onTransactionRestored(string sku)
    {
        Log.Info("Transaction restored: " + sku, LogContext.OpenIAB);
    }

    private void onRestoreSucceeded()
    {
        Log.Info("Transactions restored successfully", LogContext.OpenIAB);
    }

    private void onRestoreFailed(string error)
    {
        Log.Info("Transaction restore failed: " + error, LogContext.OpenIAB);
    }

    /// <summary>
    /// Each Fire helper raises its event only when it has subscribers.
    /// </summary>
    private void FireOnItemPurchaseSucceded(PurchaseData data)
    {
        if (OnItemPurchaseSucceded != null)
        {
            OnItemPurchaseSucceded(data);
        }
    }

    private void FireOnItemPurchaseFailed(ShopItemType type)
    {
        if (OnItemPurchaseFailed != null)
        {
            OnItemPurchaseFailed(type);
        }
    }

    private void FireOnItemConsumePurchaseFailed(string serverResponce, OnePF.Purchase purchase, ShopItemType type)
    {
        if (OnItemConsumePurchaseFailed != null)
        {
            OnItemConsumePurchaseFailed(serverResponce, purchase, type);
        }
    }

    private void FireOnItemCheckFailed(PurchaseData data)
    {
        if (OnItemCheckFailed != null)
        {
            OnItemCheckFailed(data);
        }
    }

    private void FireOnQueryInventoryFinished(bool result, bool atLeastOneHasBeenSentForCheck)
    {
        if (OnQueryInventoryFinished != null)
        {
            OnQueryInventoryFinished(result, atLeastOneHasBeenSentForCheck);
        }
    }

    /// <summary>
    /// Rebuilds both lists from the "Payment/OpenIabConfiguration" TextAsset; Resources.Load
    /// returns null for a missing asset, so reading .text then throws. Item order here fixes the
    /// order of _sku.
    /// </summary>
    private void ReadJson()
    {
        Stores = new List<ItemStore>();
        Items = new List<ShopItem>();
        var jsonText = Resources.Load<TextAsset>("Payment/OpenIabConfiguration").text;
        var jsonObject = new JSON(jsonText);
        var stores = jsonObject.ToArray<JSON>("stores");
        foreach (var store in stores)
        {
            var item = new ItemStore();
            item.ReadFromJson(store);
            Stores.Add(item);
        }
        var items = jsonObject.ToArray<JSON>("items");
        foreach (var jsonItem in items)
        {
            var shopItem = new ShopItem();
            shopItem.ReadFromJson(jsonItem);
            Items.Add(shopItem);
        }
    }
    /// <summary>
    /// Returns 0 when no configured item has the type.
    /// </summary>
    public float GetOldPriceFactorForItem(ShopItemType type)
    {
        foreach (var item in Items)
        {
            if (item.Type == type)
            {
                return item.OldPriceFactor;
            }
        }
        return 0;
    }
}
