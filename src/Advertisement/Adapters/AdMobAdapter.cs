// The game's own code, written from its callers: the adapter AdvertisementAdaptersFactory creates for
// AdvertisementId.AdMob, over the AdMob plugin's rewarded video as the Legacy AdMobManager uses it.
using System;
using GoogleMobileAds.Api;

namespace Advertisement.Adapters
{
    /// <summary>
    /// AdMob rewarded videos: a video is requested at start and again after each one closes or fails
    /// to load.
    /// </summary>
    public class AdMobAdapter : AdvertisementAdapter
    {
        private const string AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

        private RewardBasedVideoAd _rewardBasedVideo;
        private AdvertisementRequester _requester;

        public override AdvertisementId AdvertisementId
        {
            get { return AdvertisementId.AdMob; }
        }

        public override void Initialize(Action<AdvertisementRequester> onAdHasBeenRewarded,
            Action<AdvertisementRequester> onAdHasBeenClosed, Action onAdHasBeenLoaded)
        {
            base.Initialize(onAdHasBeenRewarded, onAdHasBeenClosed, onAdHasBeenLoaded);
            _rewardBasedVideo = RewardBasedVideoAd.Instance;
            _rewardBasedVideo.OnAdLoaded += OnAdLoaded;
            _rewardBasedVideo.OnAdRewarded += OnAdRewarded;
            _rewardBasedVideo.OnAdClosed += OnAdClosed;
            _rewardBasedVideo.OnAdFailedToLoad += OnAdFailedToLoad;
            RequestVideo();
        }

        public override bool IsVideoReady()
        {
            return _rewardBasedVideo != null && _rewardBasedVideo.IsLoaded();
        }

        public override void Show(AdvertisementRequester requester)
        {
            _requester = requester;
            _rewardBasedVideo.Show();
        }

        private void RequestVideo()
        {
            _rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), AD_UNIT_ID);
        }

        private void OnAdLoaded(object sender, EventArgs args)
        {
            _onAdHasBeenLoaded();
        }

        private void OnAdRewarded(object sender, EventArgs args)
        {
            _onAdHasBeenRewarded(_requester);
        }

        private void OnAdClosed(object sender, EventArgs args)
        {
            _onAdHasBeenClosed(_requester);
            RequestVideo();
        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Utils.UnityMainThreadDispatcher.Instance().Enqueue(RequestVideo);
        }
    }
}
