/*
 * A lives panel variant for match-3. It stays hidden on the board, appears while a listed window
 * is being set up, and hides again on that window's teardown. Each rebuilt section is moved to the
 * top-panels layer, and the panel fires its own shown and hidden signals.
 */
using System.Collections.Generic;
using Scenes.Modules.TopPanels.LivesPanels.Sections.Factory;
using Scenes.Modules.TopPanels.LivesPanels.Signals;
using Utils.Extensions;
using Utils.Layers;
using Windows;
using Windows.Signals;
using Zenject;

namespace Scenes.Modules.TopPanels.LivesPanels
{
	public class Match3LivesPanel : LivesPanel
	{
		[Inject] private readonly LivesPanelHasBeenShown _livesPanelHasBeenShown;
		[Inject] private readonly LivesPanelHasBeenHided _livesPanelHasBeenHided;
		[Inject] private WindowSetupHasBeenInvoked _windowSetupHasBeenInvoked;
		[Inject] private WindowTeardownHasBeenInvoked _windowTeardownHasBeenInvoked;

		protected override void Initialize()
		{
			base.Initialize();

			_windowSetupHasBeenInvoked += OnWindowSetupHasBeenInvoked;
			_windowTeardownHasBeenInvoked += OnWindowTeardownHasBeenInvoked;

			// Hidden after the base Initialize, which has already built the first section.
			Hide();
		}

		protected override void Dispose()
		{
			base.Dispose();

			_windowSetupHasBeenInvoked -= OnWindowSetupHasBeenInvoked;
			_windowTeardownHasBeenInvoked -= OnWindowTeardownHasBeenInvoked;
		}

		protected override void UpdateSection()
		{
			base.UpdateSection();

			// Each rebuild creates a new section object, so the layer has to be set again every
			// time.
			_section.gameObject.SetLayerRecursively(LayerId.TopPanels);
		}

		protected override void OnShown()
		{
			base.OnShown();

			_livesPanelHasBeenShown.Fire();
		}

		protected override void OnHided()
		{
			base.OnHided();

			_livesPanelHasBeenHided.Fire();
		}

		private void OnWindowSetupHasBeenInvoked(WindowId windowId)
		{
			if ( !Match3LivesPanelConstants.WindowsWithLivesPanel.Contains(windowId) ) return;

			// Show here and Hide on teardown both pass the Windows reason, so the two calls pair
			// up.
			Show(ShowReason.Windows);
		}

		private void OnWindowTeardownHasBeenInvoked(WindowId windowId)
		{
			if ( !Match3LivesPanelConstants.WindowsWithLivesPanel.Contains(windowId) ) return;

			Hide(ShowReason.Windows);
		}
	}

	public class Match3LivesPanelConstants
	{
		/// <summary>
		/// Window ids that show the match-3 lives panel. Unlike the coins list, this one includes
		/// the defeat and exit windows.
		/// </summary>
		public static readonly List<WindowId> WindowsWithLivesPanel = new List<WindowId> {WindowId.Match3Defeat, WindowId.Lives, WindowId.Match3Moves, WindowId.Match3Exit, WindowId.ClearField};
	}
}
