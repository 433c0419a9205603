// Stand-in for the Google Mobile Ads (AdMob) plugin for Unity, namespace GoogleMobileAds.Api. No ad is
// available here. AdRequest, AdSize, AdFailedToLoadEventArgs and CustomNativeEventArgs are the types that the client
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
}
