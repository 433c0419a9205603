/*
 * Gates rewarded video ads behind a per-platform adapter and passes the adapter's outcomes on as
 * Zenject signals. Initialize must run first: it subscribes to scene loads, builds the adapter for
 * the ad provider mapped to Config.Platform, and hands the adapter the reward, close and load
 * callbacks. Each Match3 scene load increments GamesCount in AdvertisementModel, and a reward from
 * the map button resets it. So the map button can offer a video only after three Match3 loads
 * since its last reward. ShowVideo checks the same readiness rule before asking the adapter to
 * show.
 */
using System;
using Advertisement.Adapters;
using Advertisement.Signals;
using Analytics;
using Analytics.Main.Events.Ad;
using Configs;
using Logic.Modules.Advertisement;
using Models.Roots.Players.Advertisement;
using Scenes.Signals;
using Utils.Extensions;
using Zenject;

namespace Advertisement
{
    public class AdvertisementManager : IInitializable
    {
        private readonly AdvertisementAdaptersFactory _advertisementAdaptersFactory;
        private readonly AdvertisementModel _advertisementModel;
        private readonly IAnalyticsSender _analyticsSender;
        private readonly AdHasBeenRewarded _adHasBeenRewarded;
        private readonly AdHasBeenClosed _adHasBeenClosed;
        private readonly AdHasBeenLoaded _adHasBeenLoaded;
        private SceneHasBeenLoaded _sceneHasBeenLoaded;
        /// <summary>
        /// Created in Initialize; IsPlatformSupported reads it without a null check, so call that
        /// only after Initialize.
        /// </summary>
        private AdvertisementAdapter _adapter;

        public AdvertisementManager(AdvertisementAdaptersFactory advertisementAdaptersFactory,
            AdHasBeenRewarded adHasBeenRewarded,
            AdHasBeenClosed adHasBeenClosed,
            AdvertisementModel advertisementModel,
            SceneHasBeenLoaded sceneHasBeenLoaded,
            AdHasBeenLoaded adHasBeenLoaded,
            IAnalyticsSender analyticsSender)
        {
            _advertisementAdaptersFactory = advertisementAdaptersFactory;
            _adHasBeenRewarded = adHasBeenRewarded;
            _adHasBeenClosed = adHasBeenClosed;
            _advertisementModel = advertisementModel;
            _sceneHasBeenLoaded = sceneHasBeenLoaded;
            _adHasBeenLoaded = adHasBeenLoaded;
            _analyticsSender = analyticsSender;
        }

        public void Initialize()
        {
            _sceneHasBeenLoaded += OnSceneHasBeenLoaded;
            // Config.Platform selects an entry in PlatformsAdvertisements, and the factory returns
            // the adapter for that provider.
            _adapter = _advertisementAdaptersFactory.Create(new AdvertisementAdaptersFactoryParams(AdvertisementConstants.PlatformsAdvertisements[Config.Platform]));
            _adapter.Initialize(OnAdHasBeenRewarded, OnAdHasBeenClosed, OnAdHasBeenLoaded);
        }

        public bool IsPlatformSupported()
        {
            return _adapter.AdvertisementId != AdvertisementId.None;
        }

        public bool IsVideoReady(AdvertisementRequester requester)
        {
            if (_adapter == null)
            {
                return false;
            }
            
            // MapButton needs the adapter ready and at least three counted games: GamesCount 2
            // gives false, 3 gives true. Match3MovesWindow only needs the adapter. Any other
            // requester throws, and that also reaches ShowVideo's callers.
            switch (requester)
            {
                case AdvertisementRequester.MapButton:
                    return _adapter.IsVideoReady() && !(_advertisementModel.GamesCount < 3);
                case AdvertisementRequester.Match3MovesWindow:
                    return _adapter.IsVideoReady(); 
                default:
                    throw new Exception("cant find implementation for {0}".FormatString(requester));
            }
        }

        public void ShowVideo(AdvertisementRequester requester)
        {
            // Re-checking here keeps the MapButton game-count rule in force even when the caller
            // skipped IsVideoReady.
            if (!IsVideoReady(requester))
            {
                return;
            }
            _adapter.Show(requester);
        }

        /// <summary>
        /// Invoked by the adapter when a video is rewarded. Only the map button resets GamesCount,
        /// which starts a new three-game wait. Analytics receives a factory for the event rather
        /// than a built event.
        /// </summary>
        private void OnAdHasBeenRewarded(AdvertisementRequester requester)
        {
            _adHasBeenRewarded.Fire();
            if (requester == AdvertisementRequester.MapButton)
            {
                _advertisementModel.GamesCount = 0;
                _advertisementModel.SetDirty();
            }
            _analyticsSender.SendEventAsync(() => new PaidAdAppGiftEvent(requester));
        }

        private void OnAdHasBeenClosed(AdvertisementRequester requester)
        {
            _adHasBeenClosed.Fire();
        }

        private void OnAdHasBeenLoaded()
        {
            _adHasBeenLoaded.Fire();
        }

        /// <summary>
        /// Counts Match3 scene loads toward the map button's three-game threshold, and SetDirty
        /// marks the model changed after each count.
        /// </summary>
        private void OnSceneHasBeenLoaded(Scenes.SceneId sceneId)
        {
            if (sceneId == Scenes.SceneId.Match3)
            {
                _advertisementModel.GamesCount++;
                _advertisementModel.SetDirty();
            }
        }
    }
}
