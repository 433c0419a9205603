/*
 * Declares an ad contract: readiness and session queries, plus ShowAd taking a context with
 * separate reward and close callbacks.
 */
using System;
using UnityEngine;

namespace Ads_Legacy
{
    public enum AdsContext
    {
        Coins,
        Moves
    }

    public enum ShowResult
    {
        Finished,
        Skipped,
        Failed
    }

    public interface IAdsManager
    {
        bool IsVideoReady();
        void ReportSessionStarted();
        bool IsSessionReady();
        void ShowAd(AdsContext callReason, Action onAdRewarded, Action onAdClosed);
    }
}
