/*
 * A window that sends the video-skipped analytics event after base initialization, each time it is
 * initialized.
 */
using Analytics_Legacy.Main;
using Zenject;

namespace Windows_Legacy.VideoSkipped
{
    public class VideoSkippedWindow : BaseWindow
    {
        #region Fields

        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;

        #endregion

        #region Publics

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _mainAnalyticsController.SendPaidAdScreenViewVideoSkippedEvent();
        }

        #endregion
    }
}
