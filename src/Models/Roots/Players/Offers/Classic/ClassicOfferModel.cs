/*
 * Base for purchasable offer nodes. `Construct` subscribes to completed purchases. Any purchased
 * product found in the subclass's `ProductsIds` sets the persisted `IsPurchased` flag and marks
 * the model dirty.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Purchasing.Products;
using Purchasing.Signals;
using Zenject;

namespace Models.Roots.Players.Offers.Classic
{
    public abstract class ClassicOfferModel : ModelNode, IInjectable
    {
        [JsonIgnore] private PurchaseHasBeenCompleted _purchaseHasBeenCompleted;
        
        [JsonIgnore] protected abstract List<ProductId> ProductsIds { get; }

        [JsonProperty("is_purchased")]
        public bool IsPurchased;

        [Inject]
        public void Construct(PurchaseHasBeenCompleted purchaseHasBeenCompleted)
        {
            _purchaseHasBeenCompleted = purchaseHasBeenCompleted;
            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
        }

        protected virtual void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            // Products that belong to other offers leave the flag unchanged.
            if (!ProductsIds.Contains(productId)) return;
            
            IsPurchased = true;
            SetDirty();
        }
    }
}
