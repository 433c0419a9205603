// Stand-in for the Google Mobile Ads (AdMob) plugin for Unity, namespace GoogleMobileAds.Api. Ads are not
// available here: RewardBasedVideoAd never holds an ad (IsLoaded() is false, Show() shows nothing) and
// every LoadAd raises OnAdFailedToLoad with a "no ad" message, as a network without ad fill would.
// AdRequest, AdSize, AdFailedToLoadEventArgs and CustomNativeEventArgs are the types that the client
// interfaces in src/GoogleMobileAds/Common name; the enums in src/GoogleMobileAds/Api compile beside this.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    /// <summary>The shared rewarded-video object (Ads_Legacy/AdMobManager); it never gets an ad here.</summary>
    public class RewardBasedVideoAd
    {
        public const string NoAdMessage = "No ad to show: ads are not available in this build";

        private static RewardBasedVideoAd _instance;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;
        public event EventHandler<EventArgs> OnAdRewarded;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RewardBasedVideoAd();
                }
                return _instance;
            }
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (OnAdFailedToLoad != null)
            {
                OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = NoAdMessage });
            }
        }

        public bool IsLoaded()
        {
            return false;
        }

        public void Show()
        {
        }
    }
}
