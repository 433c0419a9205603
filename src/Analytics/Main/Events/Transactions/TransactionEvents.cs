// The game's own code, written from its callers: the store purchaser sends a successful or canceled transaction, the
// coins shop its view. The fields follow the primary's transaction events (MainAnalyticsController, region 6): the
// price in cents as the value, the store id as Text1, the coins the product gives as Value3, and the label and screen
// from why the player buys (TransactionEventsFiller, from the transaction context the purchase or the shop holds).
using System.Linq;
using Analytics.Main.Events.Components;
using Models;
using Models.Roots.Players.Payments;
using Purchasing.Products;
using Rewards;

namespace Analytics.Main.Events.Transactions
{
    /// <summary>
    /// What the transaction events of a product share.
    /// </summary>
    public abstract class ProductTransactionEvent : MainAnalyticsEvent
    {
        protected ProductTransactionEvent(Product product, string eventId, string eventName)
        {
            EventId = eventId;
            EventName = eventName;
            EventCategory = "transaction";
            // 4.99 gives 499.
            EventValue = (int)(100.0 * product.Price.Value);
            Text1 = product.StoreId;
            Value3 = product.Rewards.All.OfType<CountableReward>().Where(r => r.RewardId == RewardId.Coins).Sum(r => r.Count);

            // Label, screen and Text2 from why the player buys: the first commit's filler of these events.
            TransactionEventsFiller.Fill(this, product);
            TransactionContext context = Model.Root.Player.Payments.GetContext(product.ProductId);
            if (context != null)
            {
                Value6 = context.ItemPriceInCoins;
            }
        }
    }

    /// <summary>
    /// A store purchase went through; the count is the player's outgoing transaction id, the transaction id (its
    /// letters and dots trimmed) goes to Text3.
    /// </summary>
    public class SuccessfulTransactionEvent : ProductTransactionEvent
    {
        public SuccessfulTransactionEvent(Product product, string transactionId) : base(product, "6.5", "successful transaction")
        {
            EventCount = Model.Root.Player.Payments.GetTransactionIdAndIncrease();
            CoinOperations = Value3;
            if (transactionId != null)
            {
                Text3 = transactionId.Trim("ABCDEFGHIKLMNOPQRSTVXYZ.".ToCharArray());
            }
        }
    }

    /// <summary>
    /// A store purchase failed or was canceled.
    /// </summary>
    public class CanceledTransactionEvent : ProductTransactionEvent
    {
        public CanceledTransactionEvent(Product product) : base(product, "6.6", "canceled transaction")
        {
        }
    }

    /// <summary>
    /// The coins shop opens: from a button with no reason ("open store click") or because coins are needed.
    /// </summary>
    public class ViewCoinStoreEvent : MainAnalyticsEvent
    {
        public ViewCoinStoreEvent(TransactionContext context)
        {
            EventName = "view coin store";
            EventCategory = "screen view";
            Screen = "coin store";
            if (context == null || context.CoinsPurchaseReason == CoinsPurchaseReason.Self || context.CoinsPurchaseReason == CoinsPurchaseReason.None)
            {
                EventId = "6.1";
                EventLabel = "open store click";
                return;
            }
            EventId = "6.2";
            switch (context.CoinsPurchaseReason)
            {
                case CoinsPurchaseReason.ForBonuses:
                case CoinsPurchaseReason.LastTarget:
                    EventLabel = "need coins for items";
                    break;
                case CoinsPurchaseReason.ForLives:
                    EventLabel = "need coins for attempts";
                    break;
                case CoinsPurchaseReason.ForMoves:
                    EventLabel = "need coins for moves";
                    break;
                case CoinsPurchaseReason.ForPaywall:
                    EventLabel = "need coins for season unlock";
                    break;
                case CoinsPurchaseReason.ForOwls:
                    EventLabel = "need coins for lost target";
                    break;
                case CoinsPurchaseReason.ForBombs:
                    EventLabel = "need coins for tile timer";
                    break;
                case CoinsPurchaseReason.ForScratchLottery:
                    EventLabel = "need coins for scratch lottery";
                    break;
            }
            Value6 = context.ItemPriceInCoins;
        }
    }
}
