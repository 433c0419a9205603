/*
 * Holds a transaction context built around a context type, a transaction reason and a coin price,
 * with an optional last-target flag or offer show place, each saved under its own JSON key.
 */
using Newtonsoft.Json;
using Purchasing.Products;
using Windows.RegularOffers;

namespace Models.Roots.Players.Payments
{
    public class TransactionContext_Legacy
    {
        /// <summary>
        /// Parameterless form used by JSON deserialization.
        /// </summary>
        public TransactionContext_Legacy()
        {
			
        }

        /// <summary>
        /// The base constructor the other two chain to; it leaves SceneId and ProductId at their
        /// defaults, so those are filled only by deserialization or direct assignment.
        /// </summary>
        public TransactionContext_Legacy(TransactionContextType_Legacy transactionContextTypeLegacy, Payment.TransactionReason transactionReason, int itemPriceInCoins)
        {
            this.TransactionContextTypeLegacy = transactionContextTypeLegacy;
            this.TransactionReason = transactionReason;
            this.ItemPriceInCoins = itemPriceInCoins;
        }

        /// <summary>
        /// Adds only the last-target flag; OfferShowPlace stays at its default.
        /// </summary>
        public TransactionContext_Legacy(TransactionContextType_Legacy transactionContextTypeLegacy, Payment.TransactionReason transactionReason, int itemPriceInCoins, bool forLastTarget) : this(transactionContextTypeLegacy, transactionReason, itemPriceInCoins)
        {
            this.ForLastTarget = forLastTarget;
        }

        /// <summary>
        /// Adds only the show place; ForLastTarget stays false.
        /// </summary>
        public TransactionContext_Legacy(TransactionContextType_Legacy transactionContextTypeLegacy, Payment.TransactionReason transactionReason, int itemPriceInCoins, PopupWindowShowPlace offerShowPlace) : this(transactionContextTypeLegacy, transactionReason, itemPriceInCoins)
        {
            this.OfferShowPlace = offerShowPlace;
        }

        #region Json

        [JsonProperty("for_last_target")]
        public bool ForLastTarget;

        [JsonProperty("item_price_in_coins")]
        public int ItemPriceInCoins;

        [JsonProperty("offer_show_place")]
        public PopupWindowShowPlace OfferShowPlace;

        [JsonProperty("scene")]
        public global::Scenes.SceneId SceneId;

        [JsonProperty("product_id")]
        public ProductId ProductId;

        [JsonProperty("transaction_context_type")]
        public TransactionContextType_Legacy TransactionContextTypeLegacy;

        [JsonProperty("reason")]
        public Payment.TransactionReason TransactionReason;

        #endregion
    }
}
