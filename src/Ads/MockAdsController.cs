/*
 * Reports a video as always ready; on ShowAd it only resets the ad sessions that Initialize
 * loaded, and it shows no ad and sends no analytics.
 */
using System;
using Windows;
using Zenject;

namespace Ads
{
    public class MockAdsController : AdsController, IInitializable
    {
        public MockAdsController(IWindowsController windowsController, Analytics.Main.IMainAnalyticsController mainAnalyticsController) : base(windowsController, mainAnalyticsController)
        {
        }

        public void Initialize()
        {
            // Initialize must run before ShowAd, so that the sessions exist to be reset.
            _adSessions = ReadAdData();
        }

        public override bool IsVideoReady()
        {
            return true;
        }

        public override void ShowAd(AdsContext callReason, Action<bool> callback)
        {
            ResetAdSessions();
        }
    }
}
