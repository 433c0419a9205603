/*
 * A settings button that, on each click, asks the factory for the handler matching the current
 * scene and runs it at once.
 */
using Scenes.Loading;
using Utils.Buttons;
using Windows;
using Zenject;

namespace Scenes.Modules.MainControls.Settings
{
	public class SettingsButton : Button
	{
		[Inject] private readonly LoadingScreen _loadingScreen;
		[Inject] private readonly WindowBlackout _windowBlackout;
		[Inject] private readonly SettingsButtonClicksHandlersFactory _settingsButtonClicksHandlersFactory;

		protected override void OnButtonClick()
		{
			// Clicks are dropped while a window blackout or the loading screen is active, before
			// any handler is created.
			if ( _windowBlackout.IsActive || _loadingScreen.IsActive ) return;

		    _settingsButtonClicksHandlersFactory.Create().Handle();
		}
	}
}
