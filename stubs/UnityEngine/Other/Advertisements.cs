// Stands in for the Unity engine's ads service (UnityEngine.Advertisements: Advertisement, ShowOptions, ShowResult).
// No ad network is reached: ads are not supported and never ready, Initialize does nothing, and Show reports
// ShowResult.Failed to the caller's resultCallback at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return false; }
        }

        public static void Initialize(string gameId)
        {
        }

        public static bool IsReady()
        {
            return false;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(ShowResult.Failed);
            }
        }
    }
}
