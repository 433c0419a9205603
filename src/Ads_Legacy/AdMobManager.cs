/*
 * Wraps the rewarded-video ad instance so the game can show a video and learn whether it was
 * watched to the end. Initialize subscribes to the ad's events and starts the first load, which
 * waits until the network is reachable. ShowAd stores the caller's callbacks and call reason, then
 * shows the video. Ad events are passed to the main thread through the dispatcher. There they
 * request the next load, report a Finished or Skipped result, and invoke the stored callback. Each
 * completed load restarts a poller that sends the show-button event once enough game sessions have
 * been counted.
 */
using System;
using System.Collections;
using Ads_Legacy.Events;
using AsyncCoroutine;
using GoogleMobileAds.Api;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using Utils;
using Utils.Extensions.Coroutines;
using AdsContext = Analytics_Legacy.AdsContext;

namespace Ads_Legacy
{
    public class AdMobManager : AdsManager, IInitializable
    {
        /// <summary>
        /// Ad unit identifier passed to every LoadAd request.
        /// </summary>
        private const string ID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

        private readonly AdsAnalyticsSender _adsAnalyticsSender;
        /// <summary>
        /// Null until Initialize runs, which is why IsVideoReady checks it.
        /// </summary>
        private RewardBasedVideoAd _rewardBasedVideo;

        /// <summary>
        /// Set by each ShowAd call and not cleared after being invoked, so the latest call's
        /// callbacks are the ones used.
        /// </summary>
        private Action _onAdRewarded;
        private Action _onAdClosed;

        /// <summary>
        /// Handle to the running button-event poller, kept so a later load can stop it before
        /// starting a new one.
        /// </summary>
        private Coroutine _sendPaidAdButtonCoroutine;

        public AdMobManager(Analytics_Legacy.Main.IMainAnalyticsController mainAnalyticsController, AdsAnalyticsSender adsAnalyticsSender, Models.Roots.Players.Advertisement.AdvertisementModel advertisement) :
            base(mainAnalyticsController, advertisement)
        {
            _adsAnalyticsSender = adsAnalyticsSender;
        }

        public void Initialize()
        {
            // Handlers are attached before the first load starts so the load's own events are not
            // missed.
            _rewardBasedVideo = RewardBasedVideoAd.Instance;
            _rewardBasedVideo.OnAdClosed += OnAdClosed;
            _rewardBasedVideo.OnAdLoaded += OnAdLoaded;
            _rewardBasedVideo.OnAdFailedToLoad += OnAdFailedToLoad;
            _rewardBasedVideo.OnAdLeavingApplication += OnAdLeavingApplication;
            _rewardBasedVideo.OnAdRewarded += OnAdRewarded;
            // The first load starts here; later loads start only after the ad is rewarded,
            // closed or fails to load.
            CoRequestInterstitial().Execute(ExecutingSpace.Global);
        }

        public override bool IsVideoReady()
        {
            return _rewardBasedVideo != null && _rewardBasedVideo.IsLoaded();
        }

        public override void ShowAd(AdsContext callReason, Action onAdRewarded, Action onAdClosed)
        {
            // When nothing is loaded, nothing is sent, no callbacks are stored and neither
            // callback will ever run.
            if (!IsVideoReady())
            {
                return;
            }

            _mainAnalyticsController.SendPaidAdClickEvent();

            _onAdRewarded = onAdRewarded;
            _onAdClosed = onAdClosed;

            // The reason is held in the shared sender so the finished event reported later by the
            // reward or close handler carries it.
            _adsAnalyticsSender.SaveAdsCallReason(callReason);
            _rewardBasedVideo.Show();
        }

        private IEnumerator CoRequestInterstitial()
        {
            // Checks reachability once per second and then sends a default request.
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return new WaitForSeconds(1);
            }

            AdRequest request = new AdRequest.Builder().Build();
            _rewardBasedVideo.LoadAd(request, ID);
        }

        private void OnAdLoaded(object sender, EventArgs args)
        {
            Log.Info("Ad loaded");

            // Stopping the previous poller keeps repeated loads from stacking pollers that would
            // each send the event.
            if (_sendPaidAdButtonCoroutine != null)
            {
                _sendPaidAdButtonCoroutine.StopExecuting(ExecutingSpace.Global);
            }
            _sendPaidAdButtonCoroutine = CoSendShowPaidAdButtonEvent().Execute(ExecutingSpace.Global);
        }

        private void OnAdFailedToLoad(object sender, EventArgs args)
        {
            Log.Info("Ad failed to load");
            // The retry starts at once on the main thread; the reachability wait is its only
            // delay.
            Utils.UnityMainThreadDispatcher.Instance().Enqueue(() => CoRequestInterstitial().Execute(ExecutingSpace.Global));
        }

        private void OnAdLeavingApplication(object sender, EventArgs args)
        {
            Log.Info("Ad leaving application");
            // Leaving the app is only logged; the close that follows on return requests a new
            // load and reports a skipped result.
        }

        private void OnAdClosed(object sender, EventArgs args)
        {
            Log.Info("Ad closed");
            // Passes the parameterless OnAdClosed overload so reloading, analytics and the
            // callback run on the main thread.
            Utils.UnityMainThreadDispatcher.Instance().Enqueue(OnAdClosed);
        }

        private void OnAdRewarded(object sender, EventArgs args)
        {
            Log.Info("Ad rewarded");
            Utils.UnityMainThreadDispatcher.Instance().Enqueue(OnAdRewarded);
        }

        private void OnAdRewarded()
        {
            // Setting GamesCount back to 0 means three more sessions must be counted before
            // IsSessionReady is true again.
            ResetAdSessions();

            EventPublisher.Publish(new AdWatchingFinished());
            CoRequestInterstitial().Execute(ExecutingSpace.Global);

            _adsAnalyticsSender.SendVideoFinishedEvent(ShowResult.Finished);

            _onAdRewarded?.Invoke();
        }

        private void OnAdClosed()
        {
            CoRequestInterstitial().Execute(ExecutingSpace.Global);

            _adsAnalyticsSender.SendVideoFinishedEvent(ShowResult.Skipped);

            _onAdClosed?.Invoke();
        }

        /// <summary>
        /// Checks every 2 seconds, sends the event once, and then ends.
        /// </summary>
        private IEnumerator CoSendShowPaidAdButtonEvent()
        {
            while (!IsSessionReady())
            {
                yield return new WaitForSeconds(2);
            }
            _mainAnalyticsController.SendPaidAdInterfaceShowButtonEvent();
        }
    }
}
