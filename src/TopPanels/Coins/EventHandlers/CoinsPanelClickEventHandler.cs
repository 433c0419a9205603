/*
 * Opens the bank window when the coins panel click event arrives, passing a coins-reason
 * transaction context with zero as its second value and null as the params' second argument.
 */
using Payment;
using TopPanels.Coins.Events;
using Windows;
using Windows.Bank;

namespace TopPanels.Coins.EventHandlers {
	public class CoinsPanelClickEventHandler : IEventHandler<CoinsPanelClickEvent> {
		private readonly IWindowsController _windowsController;
		
		public CoinsPanelClickEventHandler(IWindowsController windowsController) {
			_windowsController = windowsController;
		}
		
		public void Handle(CoinsPanelClickEvent eventMessage) {
			_windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new TransactionContext(TransactionReason.Coins, 0), null));
		}
	}
}
