/*
 * Shared base for the store-specific purchasers. It holds the reward, payment, analytics and
 * signal dependencies, loads the product catalogue, and answers price-string and reward queries
 * from that catalogue. Zenject calls Initialize as IInitializable, and it must run before any
 * config lookup: it loads _productsConfig and subscribes OnInternetHasBeenConnected, which
 * subclasses override to start their store. Subclasses supply the store-backed price, currency and
 * BuyProduct. On success they call SendSuccessNorneRioAnalytics, which reads and then clears the
 * TransactionContext kept in PaymentsModel for that product.
 */
using System.Linq;
using Analytics;
using Analytics.NorneRio.Events;
using Analytics.Main.Events.Transactions;
using Inputs;
using Internets.Signals;
using Models.Roots;
using Models.Roots.Players;
using Models.Roots.Players.Payments;
using Purchasing.Products;
using Purchasing.Signals;
using Rewards;
using UnityEngine;
using Zenject;

namespace Purchasing
{
    public abstract class Purchaser : IPurchaser, IInitializable
    {
        protected readonly Rewarder _rewarder;
        protected readonly PaymentsModel _paymentsModel;
        protected readonly IAnalyticsSender _analyticsSender;
        
        protected readonly PurchaseHasBeenCompleted _purchaseHasBeenCompleted;
        protected readonly PurchaseHasBeenFailed _purchaseHasBeenFailed;
        protected readonly StoreHasBeenInitialized _storeHasBeenInitialized;
        protected readonly PurchaseHasBeenStarted _purchaseHasBeenStarted;
        /// <summary>
        /// Not readonly, because the += in Initialize assigns the subscribed signal back to this
        /// field.
        /// </summary>
        protected InternetHasBeenConnected _internetHasBeenConnected;

        /// <summary>
        /// Null until Initialize runs, and every config lookup dereferences it.
        /// </summary>
        protected ProductsConfig _productsConfig;

        public Purchaser(InternetHasBeenConnected internetHasBeenConnected,
            Rewarder rewarder,
            PaymentsModel paymentsModel, 
            IAnalyticsSender analyticsSender,
            PurchaseHasBeenCompleted purchaseHasBeenCompleted, 
            PurchaseHasBeenFailed purchaseHasBeenFailed,
            StoreHasBeenInitialized storeHasBeenInitialized, 
            PurchaseHasBeenStarted purchaseHasBeenStarted)
        {
            _internetHasBeenConnected = internetHasBeenConnected;
            _rewarder = rewarder;
            _paymentsModel = paymentsModel;
            _analyticsSender = analyticsSender;
            _purchaseHasBeenCompleted = purchaseHasBeenCompleted;
            _purchaseHasBeenFailed = purchaseHasBeenFailed;
            _storeHasBeenInitialized = storeHasBeenInitialized;
            _purchaseHasBeenStarted = purchaseHasBeenStarted;
        }

        public void Initialize()
        {
            _internetHasBeenConnected += OnInternetHasBeenConnected;
            // The path is relative to a Resources folder; Resources.Load returns null for a
            // missing asset, leaving _productsConfig null.
            _productsConfig = Resources.Load<ProductsConfig>("Modules/Purchasing/Products/ProductsConfig");
        }

        public string GetLocalizedPriceString(ProductId productId)
        {
            // Puts the price before the currency code, so 4.99 and USD give "4.99 USD". The float
            // is formatted with the current culture.
            string priceString = string.Format("{0} {1}",
                GetLocalizedPrice(productId),
                GetIcoCurrencyCode(productId));
            return priceString;
        }

        public string GetLocalizedOldPriceString(ProductId productId)
        {
            // Same layout as GetLocalizedPriceString, but with the marked-up old price.
            string priceString = string.Format("{0} {1}",
                GetLocalizedOldPrice(productId),
                GetIcoCurrencyCode(productId));
            return priceString;
        }

        public Products.Rewards GetRewards(ProductId productId)
        {
            return GetProductFromConfig(productId).Rewards;
        }
        
        protected Product GetProductFromConfig(ProductId productId)
        {
            // First throws InvalidOperationException when no configured product has this id, so
            // callers get an exception, not null.
            return _productsConfig.Products.First(p => p.ProductId == productId);
        }

        protected void SendSuccessNorneRioAnalytics(ProductId productId)
        {
            TransactionContext transactionContext = _paymentsModel.GetContext(productId);

            // Without a stored context, nothing is sent and no contexts are removed.
            if (transactionContext == null)
            {
                return;
            }
            // ForBombs and ForOwls share one event. None, and any reason not listed in the switch,
            // sends nothing, but the contexts are still removed below.
            if (transactionContext.CoinsPurchaseReason != CoinsPurchaseReason.None)
            {
                switch (transactionContext.CoinsPurchaseReason)
                {
                    case CoinsPurchaseReason.Self:
                        _analyticsSender.SendEvent(new TransactionGetCoinsEvent());
                        break;
                    
                    case CoinsPurchaseReason.ForBombs:
                    case CoinsPurchaseReason.ForOwls:
                        _analyticsSender.SendEvent(new TransactionGetCoinsForRemoveBlockerEvent());
                        break;
                    
                    case CoinsPurchaseReason.ForLives:
                        _analyticsSender.SendEvent(new TransactionGetCoinsForAttemptsEvent());
                        break;
                    
                    case CoinsPurchaseReason.ForMoves:
                        _analyticsSender.SendEvent(new TransactionGetCoinsForMovesEvent());
                        break;
                    
                    case CoinsPurchaseReason.ForBonuses:
                        _analyticsSender.SendEvent(new TransactionGetCoinsForItemsEvent());
                        break;
                }
            }

            // Clears this product's contexts so a later purchase of the same product starts with
            // none.
            _paymentsModel.RemoveContexts(productId);
        }

        /// <summary>
        /// Empty by default; the subscription made in Initialize calls it on each connection.
        /// </summary>
        protected virtual void OnInternetHasBeenConnected()
        { }

        public abstract void BuyProduct(ProductId productId, TransactionContext transactionContext);
        public abstract float GetLocalizedPrice(ProductId productId);
        public abstract float GetLocalizedOldPrice(ProductId productId);
        public abstract string GetIcoCurrencyCode(ProductId productId);
    }
}
