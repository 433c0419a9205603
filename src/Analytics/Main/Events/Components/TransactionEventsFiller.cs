/*
 * Overwrites the label, screen and second text field of an already built analytics event so that
 * it describes a real-money product purchase. It looks up the player's transaction context by
 * product id, and without a context the event is left as it was. Offers are handled first and
 * labelled by their product id, while every other product is described by the reason the coins
 * were bought.
 */
using Models;
using Models.Roots.Players.Payments;
using Purchasing.Products;
using Utils.Extensions;

namespace Analytics.Main.Events.Components
{
    public static class TransactionEventsFiller
    {
        public static void Fill(MainAnalyticsEvent @event, Product product)
        {
            TransactionContext context = Model.Root.Player.Payments.GetContext(product.ProductId);

            // A missing context means no purchase reason is known, so no field is overwritten.
            if (context == null)
                return;

            // The offer check runs before the reason switch, so an offer's purchase reason is
            // never looked at.
            if (product.IsOffer)
            {
                @event.EventLabel = "get coins on special offer";
                // Offers put the product id in Text2 instead of the bank text the reasons use.
                @event.Text2 = product.ProductId.FastToString();
                return;
            }

            // Each known reason sets all three fields, and Text2 is bank for every one of them.
            switch (context.CoinsPurchaseReason)
            {
                // None changes nothing, so the event keeps the fields it already had.
                case CoinsPurchaseReason.None:
                    break;
                case CoinsPurchaseReason.Self:
                    @event.EventLabel = "get coins";
                    @event.Screen = "coin store";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForBonuses:
                    @event.EventLabel = "get coins for item";
                    @event.Screen = "level";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForLives:
                    @event.EventLabel = "get coins for attempts";
                    @event.Screen = "attempt store";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForMoves:
                    @event.EventLabel = "get coins for moves";
                    @event.Screen = "level";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForPaywall:
                    @event.EventLabel = "get coins for season unlock";
                    @event.Screen = "coin store";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForOwls:
                    @event.EventLabel = "get coins for remove birds";
                    @event.Screen = "level";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForBombs:
                    @event.EventLabel = "get coins for tile timer";
                    @event.Screen = "level";
                    @event.Text2 = "bank";
                    break;
                case CoinsPurchaseReason.ForScratchLottery:
                    @event.EventLabel = "get coins for scratch lottery";
                    @event.Screen = "scratch lottery";
                    @event.Text2 = "bank";
                    break;
                // Unknown reasons are only logged and leave the event unchanged.
                default:
                    Log.Info("No implementation for " + context.CoinsPurchaseReason, LogContext.Default);
                    break;
            }
        }
    }
}
