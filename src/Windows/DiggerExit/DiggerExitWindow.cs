/*
 * Asks the user to confirm leaving: exit closes this window and opens the discount offer window,
 * and cancel only closes it. The animator is reset to its default state each time the window
 * opens.
 */
using Scenes;
using Zenject;
using UnityEngine;

namespace Windows.DiggerExit
{
	public class DiggerExitWindow : BaseWindow
	{
		[Inject] private IScenesController _scenesController;

		public override void Initialize(BaseWindowParams @params)
		{			
			base.Initialize(@params);
			GetAnimator().Play("Default");
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void ExitButtonClick()
		{
			// Closes before opening the offer, so the two windows are never open together.
			_windowsController.CloseWindow(WindowType, true, false);					
			_windowsController.OpenWindow(WindowType.IndependenceDayOfferDiscount);
		}

		private void CancelButtonClick()
		{
			_windowsController.CloseWindow(WindowType.DiggerExit, true, false);
		}
	}
}
