/*
 * Tracks the secret offer product for the player, saving whether an extra reward was granted and
 * when the offer was last bought. After injection, Construct hooks the coins-shop-closed signal so
 * that closing the shop without buying raises NeedToShowOffer. A completed purchase is handled by
 * the base class first, then filtered to this product, which restamps PurchaseDate and fires
 * SecretOfferHasBeenPurchased.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Purchasing.Products;
using Windows.CoinsShop.Signals;
using Zenject;

namespace Models.Roots.Players.Offers.Classic.SecretOffer
{
    public class SecretOfferModel : ClassicOfferModel
    {
        [JsonIgnore]
        private SecretOfferHasBeenPurchased _secretOfferHasBeenPurchased;

        [JsonIgnore]
        private CoinsShopWindowHasBeenClosed _coinsShopWindowHasBeenClosed;

        [JsonProperty("did_user_get_add_reward")]
        public bool DidUserGetAdditinalReward;

        /// <summary>
        /// Not serialized, so it starts false on every load; this class only ever sets it to true.
        /// </summary>
        [JsonIgnore]
        public bool NeedToShowOffer;

        [JsonProperty("purchase_date")]
        public DateTime PurchaseDate = DateTime.UtcNow;

        /// <summary>
        /// Holds only ProductId.SecretOffer, so the purchase handler below reacts to that single
        /// product.
        /// </summary>
        [JsonIgnore]
        private readonly List<ProductId> _productsIds = new List<ProductId>() {ProductId.SecretOffer};

        [JsonIgnore]
        protected override List<ProductId> ProductsIds => this._productsIds;

        [Inject]
        public void Construct(CoinsShopWindowHasBeenClosed coinsShopWindowHasBeenClosed, SecretOfferHasBeenPurchased secretOfferHasBeenPurchased)
        {
            this._coinsShopWindowHasBeenClosed = coinsShopWindowHasBeenClosed;
            this._secretOfferHasBeenPurchased = secretOfferHasBeenPurchased;

            this._coinsShopWindowHasBeenClosed += this.OnCoinsShopWindowHasBeenClosed;
        }

        protected override void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            base.OnPurchaseHasBeenCompleted(productId);

            if (this.ProductsIds.Contains(productId) == false)
            {
                return;
            }

            // The date is stamped before SetDirty and Fire, so the saved state and any listener
            // see the new time.
            this.PurchaseDate = DateTime.UtcNow;
            this.SetDirty();

            this._secretOfferHasBeenPurchased.Fire();
        }

        private void OnCoinsShopWindowHasBeenClosed(bool didUserButSomething)
        {
            if (didUserButSomething == false)
            {
                this.NeedToShowOffer = true;
            }
        }
    }


    public class SecretOfferHasBeenPurchased : Signal<SecretOfferHasBeenPurchased>
    {

    }
}
