using Analytics;
using Internets.Signals;
using Models.Roots.Players.Payments;
using Purchasing.Products;
using Purchasing.Signals;
using Rewards;

// The purchaser that PurchaserInstaller binds on the Gameroom platform (no file of the project held it), written
// from its caller and its twin UnityIAPPurchaser. The Facebook SDK here has no payment dialog (stubs/Facebook:
// nothing is available), so a purchase always ends unpaid: it is started, then fails, and its context is dropped.
// Prices come from the products config.
namespace Purchasing.Facebook
{
    public class FacebookIAPPurchaser : Purchaser
    {
        public FacebookIAPPurchaser(InternetHasBeenConnected internetHasBeenConnected,
            Rewarder rewarder,
            PaymentsModel paymentsModel,
            IAnalyticsSender analyticsSender,
            PurchaseHasBeenCompleted purchaseHasBeenCompleted,
            PurchaseHasBeenFailed purchaseHasBeenFailed,
            StoreHasBeenInitialized storeHasBeenInitialized,
            PurchaseHasBeenStarted purchaseHasBeenStarted) :
            base(internetHasBeenConnected,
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
            _paymentsModel.AddContext(transactionContext);
            _purchaseHasBeenStarted.Fire(productId);

            Log.Info($"facebook payments are not available, purchase of {productId} failed", LogContext.Purchasing);
            _purchaseHasBeenFailed.Fire(productId);
            _paymentsModel.RemoveLastContext(productId);
        }

        public override float GetLocalizedPrice(ProductId productId)
        {
            return GetProductFromConfig(productId).Price.Value;
        }

        public override float GetLocalizedOldPrice(ProductId productId)
        {
            Product product = GetProductFromConfig(productId);
            return (float) System.Math.Round(product.Price.Value * product.Price.OldValueMul, 2);
        }

        public override string GetIcoCurrencyCode(ProductId productId)
        {
            return GetProductFromConfig(productId).Price.CurrencyCode;
        }
    }
}
