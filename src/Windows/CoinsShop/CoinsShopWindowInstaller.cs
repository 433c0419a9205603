/*
 * Registers the coins shop window. The panel-click signal is declared in the window's sub
 * container, shared by the window and its panels. The closed signal is declared on the outer
 * container, where code outside the window can subscribe.
 */
using Windows.CoinsShop.Signals;
using Zenject;

namespace Windows.CoinsShop
{
    public class CoinsShopWindowInstaller : WindowInstaller<CoinsShopWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.CoinsShop;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            subContainer.DeclareSignal<ProductPanelButtonHasBeenClicked>();
        }

        protected override void BindContainer(DiContainer container)
        {
            base.BindContainer(container);
            container.DeclareSignal<CoinsShopWindowHasBeenClosed>();
        }
    }
}
