/*
 * Adventure offer window: on top of the base offer's price and buy button, it shows the product's
 * localized pre-discount price from the purchaser.
 */
using Purchasing.Products;
using TMPro;
using UnityEngine;

namespace Windows.ClassicOffers.Adventure
{
    public class AdventureWindow : ClassicOfferWindow<AdventureWindowParams>
    {
        [SerializeField] private TextMeshPro _oldPriceTextMesh;

        protected override ProductId ProductId => ProductId.Adventure;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _oldPriceTextMesh.text = _purchaser.GetLocalizedOldPriceString(ProductId.Adventure);
        }
    }
}
