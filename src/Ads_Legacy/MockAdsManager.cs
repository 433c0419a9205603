/*
 * Reports a rewarded video as ready at every check, and answers a show request only by calling the
 * base ResetAdSessions, with no ad shown.
 */
using System;
using Analytics_Legacy.Main;
using Models.Roots.Players.Advertisement;
using Zenject;

namespace Ads_Legacy
{
    public class MockAdsManager : AdsManager, IInitializable
    {
        public MockAdsManager(IMainAnalyticsController mainAnalyticsController, AdvertisementModel advertisement) 
            : base(mainAnalyticsController, advertisement)
        {
        }

        public void Initialize()
        {
        }

        public override bool IsVideoReady()
        {
            return true;
        }

        public override void ShowAd(AdsContext callReason, Action onAdRewarded, Action onAdClosed)
        {
            // Neither onAdRewarded nor onAdClosed is invoked here, so callers waiting on either
            // callback never get one.
            ResetAdSessions();
        }
    }
}
