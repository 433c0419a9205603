/*
 * Window shown after a failed purchase. It logs a screen-view event with the purchase data on
 * open, and its send button mails a message and logs a click event.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.PurchaseFailed
{
    public class PurchaseFailedWindow : BaseWindow
    {
        [Inject]
        private readonly IInstantiator _instantiator;
        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;

        private PurchaseFailedWindowParams _params;

        public PurchaseFailedWindow() { } 

        public override void Initialize(BaseWindowParams @params)
        {
            // _params is assigned before base.Initialize runs and is used again by the send
            // button.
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
            // The mail object comes from the Zenject instantiator, so its own injected fields are
            // filled.
            var mail = _instantiator.Instantiate<MailMessage>();
            mail.CreateAndSend();

            _mainAnalyticsController.SendTransactionFailedClickEvent(_params.PurchaseData);
        }
    }
}
