/*
 * Classic offer that counts as purchased only when the `FirstTreasure` product is bought; the rest
 * comes from `ClassicOfferModel`.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Purchasing.Products;

namespace Models.Roots.Players.Offers.Classic.FirstTreasure
{
    public class FirstTreasureOfferModel : ClassicOfferModel
    {
        [JsonIgnore] 
        protected override List<ProductId> ProductsIds => _productsIds;

        [JsonIgnore]
        private readonly List<ProductId> _productsIds = new List<ProductId>
        {
            ProductId.FirstTreasure,
        };
    }
}
