/*
 * Shows a window and, after base initialization, sends the paid-ad video-skipped screen view event
 * to analytics.
 */
using Analytics.Main;
using Windows;
using Zenject;

namespace Windows.VideoSkipped
{
    public class VideoSkippedWindow : BaseWindow
    {
        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _mainAnalyticsController.SendPaidAdScreenViewVideoSkippedEvent();
        }
    }
}
