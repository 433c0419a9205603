/*
 * Remembers the reason given for the latest ad request and attaches it to the video-finished
 * analytics event when the result arrives.
 */
using Analytics_Legacy;
using Analytics_Legacy.Main;
using Models.Roots.Players.Advertisement;
using Utils.Extensions;

namespace Ads_Legacy
{
    public class AdsAnalyticsSender
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;

        /// <summary>
        /// Holds the default value until the first save, and each ShowAd overwrites it.
        /// </summary>
        private AdsContext _callReason;

        public AdsAnalyticsSender(IMainAnalyticsController mainAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void SaveAdsCallReason(AdsContext callReason)
        {
            _callReason = callReason;
        }

        public void SendVideoFinishedEvent(ShowResult result)
        {
            _mainAnalyticsController.SendUnityAdsVideoFinishedEvent(_callReason, result);
        }
    }
}
