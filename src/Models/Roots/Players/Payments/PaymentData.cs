/*
 * Records one consumed purchase: the product id, plus the UTC time the record was constructed
 * unless a saved value replaces it.
 */
using System;
using Newtonsoft.Json;
using Purchasing.Products;

namespace Models.Roots.Players.Payments
{
    public class PaymentData
    {
        public PaymentData(ProductId productId)
        {
            this.ProductId = productId;
        }

        #region Json

        [JsonProperty("product_id")]
        public ProductId ProductId;

        [JsonProperty("consume_date_utc")]
        public DateTime ConsumeDateUtc = DateTime.UtcNow;

        #endregion
    }
}
