/*
 * Runs purchases through Unity IAP on mobile platforms. Store setup waits until the inherited
 * internet-connected subscription calls OnInternetHasBeenConnected. That registers every
 * configured product and hands this object to UnityPurchasing as its IStoreListener, and the store
 * then calls back into OnInitialized or OnInitializeFailed. Until the controller arrives, prices
 * and currency come from ProductsConfig and purchases only log. A purchase stores its
 * TransactionContext and fires the started signal. The store then answers with ProcessPurchase,
 * which grants rewards and consumes the context, or with OnPurchaseFailed, which drops the latest
 * context.
 */
using System;
using System.Linq;
using Analytics;
using Analytics.Main.Events.Conversion;
using Analytics.Main.Events.Transactions;
using Configs;
using Internets.Signals;
using Localizations;
using Models.Roots;
using Models.Roots.Players;
using Models.Roots.Players.Clans;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Progress.Main;
using Modules.Models;
using Modules.Uis.HudPanel.Signals;
using Purchasing.Products;
using Purchasing.Signals;
using Rewards;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using Utils.Extensions;
using Product = Purchasing.Products.Product;

namespace Purchasing.Unity
{
    using PaymentData = Models.Roots.Players.Payments.PaymentData;
    public class UnityIAPPurchaser : Purchaser, IStoreListener
    {
        /// <summary>
        /// Set only together with _storeExtensionProvider in OnInitialized; IsInitialized tests
        /// that both are non-null.
        /// </summary>
        private IStoreController _storeController;
        private IExtensionProvider _storeExtensionProvider;

        public UnityIAPPurchaser(InternetHasBeenConnected internetHasBeenConnected,
            Rewarder rewarder,
            PaymentsModel paymentsModel, 
            IAnalyticsSender analyticsSender, 
            PurchaseHasBeenCompleted purchaseHasBeenCompleted, 
            PurchaseHasBeenFailed purchaseHasBeenFailed,
            StoreHasBeenInitialized storeHasBeenInitialized,
            PurchaseHasBeenStarted purchaseHasBeenStarted) :
        base (internetHasBeenConnected,
              rewarder, 
            paymentsModel, 
            analyticsSender,
            purchaseHasBeenCompleted,
            purchaseHasBeenFailed, 
            storeHasBeenInitialized,
            purchaseHasBeenStarted)
        { }

        public override void BuyProduct(ProductId productId, TransactionContext transactionContext)
        {
            // The context must be stored before the store call, because ProcessPurchase and
            // OnPurchaseFailed read or remove it afterwards.
            _paymentsModel.AddContext(transactionContext);
            _analyticsSender.SendEvent(new ClickBuyEvent(GetProductFromConfig(productId)));
            _purchaseHasBeenStarted.Fire(productId);
            // Calls the private string overload, not itself. The string is the enum name
            // registered as the product id in InitializePurchasing.
            BuyProduct(productId.ToString());
        }

        public override float GetLocalizedPrice(ProductId productId)
        {
            if (IsInitialized())
            {
                // The store's decimal price is narrowed to float.
                return (float) GetProductFromStore(productId).metadata.localizedPrice;
            }
            return GetProductFromConfig(productId).Price.Value;
        }

        public override float GetLocalizedOldPrice(ProductId productId)
        {
            Product product = GetProductFromConfig(productId);
            
            if (IsInitialized())
            {
                // The old price is the current price times OldValueMul, rounded to two places:
                // 4.99 with a multiplier of 2 gives 9.98.
                return (float) Math.Round((float) GetProductFromStore(productId).metadata.localizedPrice * product.Price.OldValueMul, 2);
            }
            return (float) Math.Round(product.Price.Value * product.Price.OldValueMul, 2);
        }

        public override string GetIcoCurrencyCode(ProductId productId)
        {
            if (IsInitialized())
            {
                return GetProductFromStore(productId).metadata.isoCurrencyCode;
            }
            return GetProductFromConfig(productId).Price.CurrencyCode;
        }

        protected override void OnInternetHasBeenConnected()
        {
            if (!IsInitialized())
            {
                InitializePurchasing();
            }
        }
        
        private UnityEngine.Purchasing.Product GetProductFromStore(ProductId productId)
        {
            // Store ids are the ProductId names registered in InitializePurchasing, so converting
            // each one back with ToEnum finds the match.
            UnityEngine.Purchasing.Product storeProduct = _storeController.products.all.FirstOrDefault(p => p.definition.id.ToEnum<ProductId>() == productId);

            if (storeProduct == null)
            {
                // Unlike the config fallbacks, a product missing from the store throws here.
                throw new Exception("cant find product {0} in store".FormatString(productId));
            }
            return storeProduct;
        }

        private void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }
            
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Each configured product is registered as Consumable under its enum name, with
            // StoreId used as its id on both the Apple App Store and Google Play.
            foreach (Product product in _productsConfig.Products)
            {
                builder.AddProduct(product.ProductId.ToString(),
                    ProductType.Consumable,
                    new IDs {{product.StoreId, AppleAppStore.Name, GooglePlay.Name}});
            }

            // Initialization is asynchronous; the result arrives through OnInitialized or
            // OnInitializeFailed on this listener.
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            return _storeController != null && _storeExtensionProvider != null;
        }

        private void BuyProduct(string productId)
        {
            if (IsInitialized())
            {
                UnityEngine.Purchasing.Product product = _storeController.products.WithID(productId);
                
                // A product that is absent or not available for purchase only logs. Neither
                // failure branch here fires the failed signal or removes the context stored by the
                // public BuyProduct.
                if (product != null && product.availableToPurchase)
                {
                    Log.Info($"purchasing product asychronously: '{product.definition.id}'", LogContext.Purchasing);
                    _storeController.InitiatePurchase(product);
                }
                else
                {
                    Log.Info("FAIL. Not purchasing product, either is not found or is not available for purchase", LogContext.Purchasing);
                }
            }
            else
            {
                Log.Info("FAIL. Not initialized.", LogContext.Purchasing);
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                Log.Info("restorePurchases FAIL. Not initialized.", LogContext.Purchasing);
                return;
            }

            // Restoring is attempted only on iOS, through the Apple extension, and its callback
            // only logs the result.
            if (Config.Platform == Platform.Ios)
            {
                Log.Info("RestorePurchases started ...", LogContext.Purchasing);

                var apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) => {
                    Log.Info($"RestorePurchases continuing: {result}. If no further messages, no purchases available to restore.", LogContext.Purchasing);
                });
            } 
            else
            {
                Log.Info($"RestorePurchases FAIL. Not supported on this platform. Current = {Config.Platform}", LogContext.Purchasing);
            }
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Log.Info("OnInitialized: PASS", LogContext.Purchasing);
            
            _storeController = controller;
            _storeExtensionProvider = extensions;
            
            // Fired after both fields are set, so listeners that query prices already get store
            // values.
            _storeHasBeenInitialized.Fire();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
             // Only logs. The store stays uninitialized, so the next internet-connected signal
             // calls InitializePurchasing again.
             Log.Info($"OnInitializeFailed InitializationFailureReason:{error}", LogContext.Purchasing);
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // Matches the purchased product back to config by converting its store id to
            // ProductId. An unknown id throws before any reward is given.
            Product product = _productsConfig.Products.FirstOrDefault(p =>
                p.ProductId == args.purchasedProduct.definition.id.ToEnum<ProductId>());
            
            if (product == null)
            {
                throw new Exception("null product in purchase processing");
            }
            
            // Rewards are granted before the completed signal fires, so listeners see the updated
            // resources.
            _rewarder.GiveRewards(product.Rewards.All);
            _purchaseHasBeenCompleted.Fire(product.ProductId);
            
            Log.Info(args.purchasedProduct.definition.id + " done", LogContext.Purchasing);

            _analyticsSender.SendEvent(new SuccessfulTransactionEvent(product, args.purchasedProduct.transactionID));

            // Reads the stored context to pick the analytics event, then clears this product's
            // contexts.
            SendSuccessNorneRioAnalytics(product.ProductId);

            _paymentsModel.PaymentsList.Add(new PaymentData(product.ProductId));

            // Complete tells Unity IAP the purchase is finished, so it is not delivered again as
            // pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason failureReason)
        {
            Log.Info($"OnPurchaseFailed: FAIL. Product: '{product.definition.storeSpecificId}', PurchaseFailureReason: {failureReason}", LogContext.Purchasing);
            
            // The store id is converted back to ProductId for the signal, the canceled event and
            // removal of this product's most recent context.
            ProductId productId = product.definition.id.ToEnum<ProductId>();
            _purchaseHasBeenFailed.Fire(productId);
          
            _analyticsSender.SendEvent(new CanceledTransactionEvent(GetProductFromConfig(productId)));
            _paymentsModel.RemoveLastContext(product.definition.id.ToEnum<ProductId>());
        }
    }
}
