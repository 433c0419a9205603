/*
 * Signal carrying the product id of a clicked coins shop panel.
 */
using Purchasing.Products;
using Zenject;

namespace Windows.CoinsShop.Signals
{
    public class ProductPanelButtonHasBeenClicked : Signal<ProductPanelButtonHasBeenClicked, ProductId>
    {
    }
}
