/*
 * Ads controller that always reports a video as ready and, when asked to show an ad, only resets
 * the ad sessions.
 */
using System;
using Zenject;

public class MockAdsController : AdsController, IInitializable
{
    public MockAdsController(IWindowsController windowsController, IAnalyticsController analyticsController) : base(
        windowsController, analyticsController)
    {
    }

    public void Initialize()
    {
        // Zenject calls this through IInitializable after construction, filling the ad sessions
        // from ReadAdData.
        _adSessions = ReadAdData();
    }

    public override bool IsVideoReady()
    {
        return true;
    }

    public override void ShowAd(AdsCallReason callReason, Action<bool> callback)
    {
        ResetAdSessions();
    }
}
