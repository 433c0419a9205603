/*
 * A coins panel variant for match-3. It starts hidden, is shown while one of the listed windows is
 * being set up, and hides again on that window's teardown. It also fires its own shown and hidden
 * signals so other code can react to its visibility.
 */
using System.Collections.Generic;
using Scenes.Modules.TopPanels.CoinsPanels.Signals;
using Windows;
using Windows.Match3Moves;
using Windows.Signals;
using Zenject;

namespace Scenes.Modules.TopPanels.CoinsPanels
{
	public class Match3CoinsPanel : CoinsPanel
	{
		[Inject] private readonly CoinsPanelHasBeenShown _coinsPanelHasBeenShown;
		[Inject] private readonly CoinsPanelHasBeenHided _coinsPanelHasBeenHided;
		[Inject] private WindowSetupHasBeenInvoked _windowSetupHasBeenInvoked;
		[Inject] private WindowTeardownHasBeenInvoked _windowTeardownHasBeenInvoked;

		protected override void Initialize()
		{
			base.Initialize();

			_windowSetupHasBeenInvoked += OnWindowSetupHasBeenInvoked;
			_windowTeardownHasBeenInvoked += OnWindowTeardownHasBeenInvoked;

			// The panel is hidden right after the base setup, so it stays off the board until a
			// listed window appears.
			Hide();
		}

		protected override void Dispose()
		{
			base.Dispose();

			_windowSetupHasBeenInvoked -= OnWindowSetupHasBeenInvoked;
			_windowTeardownHasBeenInvoked -= OnWindowTeardownHasBeenInvoked;
		}

		protected override void OnShown()
		{
			base.OnShown();

			_coinsPanelHasBeenShown.Fire();
		}

		protected override void OnHided()
		{
			base.OnHided();

			_coinsPanelHasBeenHided.Fire();
		}

		private void OnWindowSetupHasBeenInvoked(WindowId windowId)
		{
			if ( !Match3CoinsPanelConstants.WindowsWithCoinsPanel.Contains(windowId) ) return;

			// Show here and Hide on teardown both pass the Windows reason, so the two calls pair
			// up.
			Show(ShowReason.Windows);
		}

		private void OnWindowTeardownHasBeenInvoked(WindowId windowId)
		{
			if ( !Match3CoinsPanelConstants.WindowsWithCoinsPanel.Contains(windowId) ) return;

			Hide(ShowReason.Windows);
		}
	}

	public static class Match3CoinsPanelConstants
	{
		/// <summary>
		/// Window ids during which the match-3 coins panel is shown. Any other window leaves the
		/// panel as it is.
		/// </summary>
		public static readonly List<WindowId> WindowsWithCoinsPanel = new List<WindowId>
		{
			WindowId.CoinsShop,
			WindowId.Lives, 
			WindowId.Match3Moves, 
			WindowId.ClearField
		};
	}
}
