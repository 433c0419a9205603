/*
 * Contract for checking ad readiness, reporting a session start, and showing an ad that reports a
 * boolean result through a callback.
 */
using System;

namespace Mitaro.TreasureHunters.Ads
{
    public interface IAdsController
    {
	    bool IsVideoReady();
        void ReportSessionStarted();
        bool IsSessionReady();
        void ShowAd(AdsContext callReason, Action<bool> callback);
    }
}
