/*
 * Describes why a transaction is happening: the product, the coins purchase reason and the coin
 * price of the item. PaymentsModel matches these contexts by ProductId.
 */
using Newtonsoft.Json;
using Purchasing.Products;
using Windows.RegularOffers;

namespace Models.Roots.Players.Payments
{
    public class TransactionContext
    {
        public TransactionContext()
        {
			
        }

        public TransactionContext(ProductId productId) : this()
        {
            this.ProductId = productId;
        }

        public TransactionContext(CoinsPurchaseReason coinsPurchaseReason) : this()
        {
            this.CoinsPurchaseReason = coinsPurchaseReason;
        }

        public TransactionContext(CoinsPurchaseReason coinsPurchaseReason, int itemPriceInCoins) : this(coinsPurchaseReason)
        {
            this.ItemPriceInCoins = itemPriceInCoins;
        }

        /// <summary>
        /// Returns the same instance so a product can be attached in one expression, as in new
        /// TransactionContext(reason, price).SetProduct(id).
        /// </summary>
        public TransactionContext SetProduct(ProductId productId)
        {
            this.ProductId = productId;

            return this;
        }

        #region Json

        [JsonProperty("item_price_in_coins")]
        public int ItemPriceInCoins;

        [JsonProperty("product_id")]
        public ProductId ProductId;

        /// <summary>
        /// Starts at None, so contexts built from a product alone carry no reason.
        /// </summary>
        [JsonProperty("coins_purchase_reason")]
        public CoinsPurchaseReason CoinsPurchaseReason = CoinsPurchaseReason.None;

        #endregion
    }
}
