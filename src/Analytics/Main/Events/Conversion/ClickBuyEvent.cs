// The game's own code, written from its caller: the store purchaser sends it when the player presses buy, after it
// keeps the purchase's transaction context. The fields follow the primary's click-buy event (MainAnalyticsController,
// region 6).
using Analytics.Main.Events.Transactions;
using Purchasing.Products;

namespace Analytics.Main.Events.Conversion
{
    /// <summary>
    /// The player presses buy on a store product.
    /// </summary>
    public class ClickBuyEvent : ProductTransactionEvent
    {
        public ClickBuyEvent(Product product) : base(product, "6.4", "click buy")
        {
        }
    }
}
