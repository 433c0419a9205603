/*
 * Transaction context for offer purchases that also records where the offer popup was shown. The
 * parameterless constructor leaves that place and the base fields at their defaults.
 */
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.Payment
{
    public class OfferTransactionContext : TransactionContext
    {
        public PopupWindowShowPlace OfferShowPlace;

        public OfferTransactionContext(TransactionReason reason, int reasonItemPriceInCoins, PopupWindowShowPlace offerShowPlace) : base(reason, reasonItemPriceInCoins)
        {
            OfferShowPlace = offerShowPlace;
        }

        public OfferTransactionContext() { }
    }
}
