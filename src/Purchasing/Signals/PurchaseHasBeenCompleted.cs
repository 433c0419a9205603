/*
 * Signal carrying the ProductId of a purchase the store completed.
 */
using Purchasing.Products;
using Zenject;

namespace Purchasing.Signals
{
    public class PurchaseHasBeenCompleted : Signal<PurchaseHasBeenCompleted, ProductId>
    { }
}
