/*
 * Offer covering three products; buying any one of them marks the whole offer purchased.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Purchasing.Products;

namespace Models.Roots.Players.Offers.Classic.Fairytale
{
    public class FairytaleOfferModel : ClassicOfferModel
    {
        [JsonIgnore]
        private readonly List<ProductId> _productsIds = new List<ProductId>
        {
            ProductId.Fairytale1,
            ProductId.Fairytale2,
            ProductId.Fairytale3,
        };

        [JsonIgnore] 
        protected override List<ProductId> ProductsIds => _productsIds;

        [JsonProperty("last_opened_product_id")]
        public ProductId LastOpenedProductId = ProductId.Fairytale1;
    }
}
