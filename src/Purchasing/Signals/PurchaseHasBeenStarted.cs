/*
 * Signal carrying the ProductId, fired when BuyProduct starts a purchase.
 */
using Purchasing.Products;
using Zenject;

namespace Purchasing.Signals
{
    public class PurchaseHasBeenStarted : Signal<PurchaseHasBeenStarted, ProductId>
    { }
}
