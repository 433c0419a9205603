/*
 * Classic offer that counts as purchased only when the `Adventure` product is bought; the rest
 * comes from `ClassicOfferModel`.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Purchasing.Products;

namespace Models.Roots.Players.Offers.Classic.Adventure
{
    public class AdventureOfferModel : ClassicOfferModel
    {
        [JsonIgnore]
        private readonly List<ProductId> _productsIds = new List<ProductId>
        {
            ProductId.Adventure,
        };

        [JsonIgnore] 
        protected override List<ProductId> ProductsIds => _productsIds;
    }
}
