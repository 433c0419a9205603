/*
 * Saved description of why a purchase was started: the reason, the coin price of the item that
 * prompted it, the shop item type and the scene. The two-argument constructor sets only the reason
 * and the price, leaving ShopItemType and Scene at their defaults. SendAnalyticsTransaction acts
 * on TransactionReason only when Scene is the game scene.
 */
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Payment
{
    public class TransactionContext : InheritorListElementPlayerPrefsData
    {
        [JsonField(34)]
        public TransactionReason TransactionReason;

        [JsonField(34)]
        public int ReasonItemPriceInCoins;

        [JsonField(34)]
        public ShopItemType ShopItemType;

        [JsonField(34)]
        public SceneId Scene;

        public TransactionContext() { }

        public TransactionContext(TransactionReason transactionReason, int reasonItemPriceInCoins)
        {
            TransactionReason = transactionReason;
            ReasonItemPriceInCoins = reasonItemPriceInCoins;
        }
    }
}
