/*
 * Keeps the reason an ad was requested so that the finish event, which is sent later from the ad's
 * result callback, can carry it.
 */
using Analytics.Main;
using UnityEngine.Advertisements;
using ShowResult = UnityEngine.Advertisements.ShowResult;

namespace Ads
{
    public class UnityAdsAnalyticsController
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        /// <summary>
        /// Holds only the latest reason, so a second save before the first ad finishes replaces it.
        /// </summary>
        private AdsContext _callReason;

        public UnityAdsAnalyticsController(IMainAnalyticsController mainAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void SaveAdsCallReason(AdsContext callReason)
        {
            _callReason = callReason;
        }

        /// <summary>
        /// For each show, SaveAdsCallReason must run before this.
        /// </summary>
        public void SendVideoFinishedEvent(ShowResult result)
        {
            _mainAnalyticsController.SendUnityAdsVideoFinishedEvent(_callReason, result);
        }
    }
}
