/*
 * Ad contract whose ShowAd reports its outcome through an Action<bool> callback instead of a
 * return value.
 */
using System;

namespace Ads
{
    public interface IAdsController
    {
        bool IsVideoReady();
        void ReportSessionStarted();
        bool IsSessionReady();
        void ShowAd(AdsContext callReason, Action<bool> callback);
    }
}
