/*
 * Shows rewarded videos through Unity Ads and reports results to the game. Initialize loads the ad
 * sessions and starts a coroutine that waits for a network before it initializes Unity Ads. ShowAd
 * stores the caller's callback and the call reason, then Unity Ads calls OnAdShowEnds with the
 * result. That method settles the sessions and callback and then sends the finish analytics.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using ShowResult = UnityEngine.Advertisements.ShowResult;
using Windows;
using Zenject;

namespace Ads
{
    // The Unity Ads class, which the game's own namespace Advertisement would otherwise hide.
    using Advertisement = UnityEngine.Advertisements.Advertisement;

    public class UnityAdsController : AdsController, IInitializable
    {
        private const string ID = "YOUR_UNITY_ADS_GAME_ID";
        private readonly UnityAdsAnalyticsController _unityAdsAnalyticsController;
        /// <summary>
        /// Holds only the callback of the latest ShowAd, so overlapping shows answer only the last
        /// caller.
        /// </summary>
        private Action<bool> _callback;

        public UnityAdsController(IWindowsController windowsController,
                                  Analytics.Main.IMainAnalyticsController mainAnalyticsController,
                                  UnityAdsAnalyticsController unityAdsAnalyticsController) : base(windowsController, mainAnalyticsController)
        {
            _unityAdsAnalyticsController = unityAdsAnalyticsController;
        }

        public void Initialize()
        {
            // On unsupported platforms the sessions are not read and Unity Ads is never
            // initialized.
            if (!Advertisement.isSupported)
            {
                return;
            }

            _adSessions = ReadAdData();
            CoroutineExtensions.Execute(InitializeCoroutine());
        }

        public override bool IsVideoReady()
        {
            return Advertisement.IsReady();
        }

        public override void ShowAd(AdsContext callReason, Action<bool> callback)
        {
            // The click event is sent before the ad is shown, whatever its result turns out to be.
            _mainAnalyticsController.SendPaidAdClickEvent();
            _callback = callback;
            // Saved here because the finish event is sent later from OnAdShowEnds, which receives
            // no reason of its own.
            _unityAdsAnalyticsController.SaveAdsCallReason(callReason);
            var showOptions = new ShowOptions();
            showOptions.resultCallback = OnAdShowEnds;
            Advertisement.Show(null, showOptions);
        }

        private IEnumerator InitializeCoroutine()
        {
            // Polls once a second and does not time out, so initialization waits as long as the
            // device stays offline.
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                yield return new WaitForSeconds(1f);
            }

            Advertisement.Initialize(ID);
            Log.Info("Initialized", LogContext.UnityAds);
            // The show-button event is sent only if the base class reports a session as ready once
            // initialization has run.
            if (IsSessionReady())
            {
                _mainAnalyticsController.SendPaidAdInterfaceShowButtonEvent();
            }
        }

        private void OnAdShowEnds(ShowResult result)
        {
            // Only Finished counts as watched. Any other result, such as a skip or a failure,
            // passes false and leaves the sessions unchanged.
            switch (result)
            {
                case ShowResult.Finished:
                    ResetAdSessions();
                    EventPublisher.Publish(new Events.AdWatchingFinished());
                    _callback?.Invoke(true);
                    break;
                default:
                    _callback?.Invoke(false);
                    break;
            }

            // Runs for every result, after the callback.
            _unityAdsAnalyticsController.SendVideoFinishedEvent(result);
        }
    }
}
