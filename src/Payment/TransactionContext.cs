/*
 * Records why a purchase was made: the reason, the coin price of what prompted it, the shop item
 * type and the scene. It is player-prefs data whose JsonField members are marked for
 * serialization. The bonus subclass adds a last-target flag, and the offer subclass adds the popup
 * place where the offer appeared.
 */
using UnityEngine;
using Rewards;
using Scenes;
using Payment;
using Windows.RegularOffers;


namespace Payment
{
    public class BonusTransactionContext : TransactionContext
    {
        public bool ForLastTarget;

        public BonusTransactionContext(TransactionReason reason, int reasonItemPriceInCoins, bool forLastTarget):base(reason, reasonItemPriceInCoins)
        {
            ForLastTarget = forLastTarget;
        }

        public BonusTransactionContext()
        {
        }
    }
}
namespace Payment
{
    public class OfferTransactionContext : TransactionContext
    {
        public PopupWindowShowPlace OfferShowPlace;

        public OfferTransactionContext(TransactionReason reason, int reasonItemPriceInCoins, PopupWindowShowPlace offerShowPlace):base(reason, reasonItemPriceInCoins)
        {
            OfferShowPlace = offerShowPlace;
        }

        public OfferTransactionContext()
        {
        }
    }
}
namespace Payment
{
    public class TransactionContext : InheritorListElementPlayerPrefsData
    {
        [JsonField]
        public TransactionReason TransactionReason;
        [JsonField]
        public int ReasonItemPriceInCoins;
        [JsonField]
        public ShopItemType ShopItemType;
        [JsonField]
        public SceneId Scene;
        public TransactionContext()
        {
        }

        /// <summary>
        /// Neither constructor sets ShopItemType or Scene, so callers must assign them;
        /// SendAnalyticsTransaction tests Scene before sending reason events.
        /// </summary>
        public TransactionContext(TransactionReason transactionReason, int reasonItemPriceInCoins = 0)
        {
            TransactionReason = transactionReason;
            ReasonItemPriceInCoins = reasonItemPriceInCoins;
        }
    }
}
