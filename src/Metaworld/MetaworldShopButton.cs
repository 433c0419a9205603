/*
 * Anchor button that opens the metaworld shop window with no parameters; nothing to refresh.
 */
using Windows;

namespace Metaworld
{
	public class MetaworldShopButton : BaseAnchorButton
	{
		[Zenject.Inject]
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
