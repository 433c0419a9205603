/*
 * Anchor button that opens the metaworld shop window with no params when clicked; it has no state
 * to update.
 */
using Mitaro.TreasureHunters.Windows;
using Zenject;

namespace Mitaro.TreasureHunters.Metaworld
{
    public class MetaworldShopButton : BaseAnchorButton
    {
        [Inject]
        private IWindowsController _windowsController;

        public override void UpdateState()
        {
        }

        private void OnClick()
        {
           _windowsController.OpenWindow(WindowType.MetaworldShop, null);
        }
    }
}
