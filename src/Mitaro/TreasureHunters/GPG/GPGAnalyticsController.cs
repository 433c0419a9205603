/*
 * Sends Play Games login analytics for the start and the result of each attempt.
 * SendGPGLoginStarted stores the call reason and SendGPGLoginFinished reuses it, so each result is
 * attributed to the most recent start. First and Auto attempts go out as auto-login events and
 * Manually attempts as click-login events, both with the IsFirstAppStart flag as it is at send
 * time. Any other reason is only logged.
 */
using Analytics.Main;
using GPG.Achievements;

namespace GPG
{
    public class GPGAnalyticsController
    {
        private GPGAchievementsDataHolder _dataHolder;

        private IMainAnalyticsController _mainAnalyticsController;

        /// <summary>
        /// Set only by SendGPGLoginStarted.
        /// </summary>
        private GPGLoginCallReason _callReason;

        public GPGAnalyticsController(GPGAchievementsDataHolder dataHolder, IMainAnalyticsController mainAnalyticsController)
        {
            _dataHolder = dataHolder;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void SendGPGLoginStarted(GPGLoginCallReason callReason)
        {
            _callReason = callReason;
            SendEvent(callReason, GPGLoginState.Start);
        }

        public void SendGPGLoginFinished(bool isSuccess)
        {
            SendEvent(_callReason, isSuccess ? GPGLoginState.Success : GPGLoginState.Fail);
        }

        private void SendEvent(GPGLoginCallReason callReason, GPGLoginState state)
        {
            switch (callReason)
            {
                case GPGLoginCallReason.First:
                case GPGLoginCallReason.Auto:
                    _mainAnalyticsController.SendAutoLoginGameServicesEvent(_dataHolder.Data.IsFirstAppStart, state);
                    break;
                case GPGLoginCallReason.Manually:
                    _mainAnalyticsController.SendClickLoginGameServicesEvent(_dataHolder.Data.IsFirstAppStart, state);
                    break;
                default:
                    Log.Info("No implementation for " + callReason, LogContext.Default);
                    break;
            }
        }
    }
}
