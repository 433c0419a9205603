/*
 * Classic offer that counts as purchased only when the `NewTreasure` product is bought; the rest
 * comes from `ClassicOfferModel`.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Purchasing.Products;

namespace Models.Roots.Players.Offers.Classic.NewTreasure
{
    public class NewTreasureOfferModel : ClassicOfferModel
    {
        [JsonIgnore]
        private readonly List<ProductId> _productsIds = new List<ProductId>
        {
            ProductId.NewTreasure,
        };

        [JsonIgnore] 
        protected override List<ProductId> ProductsIds => _productsIds;
    }
}
