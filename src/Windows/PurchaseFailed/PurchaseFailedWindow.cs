/*
 * Shows a failed-purchase screen, logs a view event for the failed purchase and lets the player
 * send a mail message about it. _params is set before base.Initialize so that the analytics call
 * has the purchase data.
 */
using Analytics.Main;
using Zenject;

namespace Windows.PurchaseFailed
{
	public class PurchaseFailedWindow : BaseWindow
	{
		[Inject] private readonly IInstantiator _instantiator;
		[Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

		private PurchaseFailedWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			_params = @params as PurchaseFailedWindowParams;
			base.Initialize(@params);
			_mainAnalyticsController.SendTransactionFailedScreenViewEvent(_params.PurchaseData);
		}

		public override void OnClose()
		{
			base.OnClose();
		}

		private void OnSendButtonClick()
		{
			// The instantiator builds MailMessage with its dependencies injected and no extra
			// arguments.
			var mailMessage = _instantiator.Instantiate<MailMessage>(new object[0]);
			mailMessage.CreateAndSend();
			_mainAnalyticsController.SendTransactionFailedClickEvent(_params.PurchaseData);
		}
	}
}
