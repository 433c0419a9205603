/*
 * Builds the purchase event for buying a match-3 bonus with coins, recording its price, item count
 * and move counts. The counted constructor runs the single-item one first and then swaps in a pack
 * price.
 */
using Analytics.Main.Events.Match3.Components;
using Scenes.Match3.Bonuses;
using Models;
using Models.Roots.Players.Scenes.Match3.Moves;

namespace Analytics.Main.Events.Match3.Bonuses
{
    public class PurchaseBonusEvent : MainAnalyticsEvent
    {
        public PurchaseBonusEvent(BonusId bonusId, bool isLastTarget)
        {
            EventId = "4.2";
            EventName = "get item";
            EventCategory = "purchase";
            Screen = "item store";

            Value6 = isLastTarget ? 1 : 0;
            EventLabel = BonusNameGetter.Get(bonusId);
            // Numbered from the soft-purchase counter that the other coin purchase events also
            // use.
            EventCount = Model.Root.Player.SoftPurchases.GetAndIncreaseExtraPurchaseId();
            CoinOperations = BonusesConstants.SinglePrices[bonusId];
            ItemOperations = 1;
            
            var movesModel = Model.Root.Player.Scenes.Match3.Moves;
            Value2 = movesModel.UsedMoves;
            // Value4 is total moves, so 12 used and 8 left give 20.
            Value4 = movesModel.RemainingMoves + movesModel.UsedMoves;
        }

        public PurchaseBonusEvent(BonusId bonusId, bool isLastTarget, int count) : this(bonusId, isLastTarget)
        {
            BonusesPackage package = null;

            foreach (BonusesPackage bonusesPackage in BonusesConstants.PacksPrices)
            {
                if (bonusesPackage.BonusId == bonusId && bonusesPackage.Count == count)
                {
                    package = bonusesPackage;
                    break;
                }
            }

            // If no pack has exactly this bonus and count, the single price from the chained
            // constructor stays, while ItemOperations still becomes count.
            if (package != null)
            {
                CoinOperations = package.Price;
            }
            ItemOperations = count;
        }
    }
}
