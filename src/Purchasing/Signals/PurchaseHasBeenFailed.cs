/*
 * Signal carrying the ProductId of a purchase the store reported failed.
 */
using Purchasing.Products;
using Zenject;

namespace Purchasing.Signals
{
    public class PurchaseHasBeenFailed : Signal<PurchaseHasBeenFailed, ProductId>
    { }
}
