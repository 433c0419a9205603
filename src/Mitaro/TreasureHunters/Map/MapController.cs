/*
 * Sets up the map scene and decides which season it shows. Initialize registers event handlers and
 * signal listeners, reads the map scene params, computes the mover limits, picks a starting season
 * and starts a timeout coroutine. Dispose undoes each registration. A season can come from startup
 * or from the mover's season-changed signal; either way the levels are rebuilt and that season's
 * background is requested. The SceneInitialized event is published at most once, by whichever
 * comes first of a successful sync, a finished background download or the three-second timeout,
 * and the entry mode then decides between a season switch and popups.
 */
using System;
using System.Collections;
using DG.Tweening;
using Mitaro.TreasureHunters.Map.Events;
using Mitaro.TreasureHunters.Map.EventHandlers;
using Mitaro.TreasureHunters.Map.BackgroundLoading;
using Mitaro.TreasureHunters.Map.Levels;
using Mitaro.TreasureHunters.Map.MapMoving;
using Mitaro.TreasureHunters.Map.Sync.Signals;
using Mitaro.TreasureHunters.Map.MapMoving.Signals;
using Mitaro.TreasureHunters.Map.PopupWindows;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Scenes.Events;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Map.Clouds;
using Mitaro.TreasureHunters.Windows.NewSeason;
using Mitaro.TreasureHunters.Windows.RegularOffers;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole.EventHandlers;
using Mitaro.TreasureHunters.Windows.ScratchLottery.EventHandlers;

namespace Mitaro.TreasureHunters.Map
{
    public class MapController : IMapController, IInitializable, IDisposable
    {
        private readonly MapView _view;

        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly IMapMover _mapMover;
        private readonly ISocialController _socialController;
        private readonly BackgroundLoader _backgroundLoader;
        private readonly NewSeasonWindowDataController _newSeasonWindowDataController;
        private readonly ILevelsController _levelsController;
        private readonly IArrowController _arrowController;
        private readonly MapModel _mapModel;
        private readonly SyncFinishedSignal _syncFinishedSignal;
        private readonly MapMoverChangedSeason _mapMoverChangedSeasonSignal;
        private readonly CloudsMovingController _cloudsMovingController;
        private readonly PopupWindowsStarter _popupWindowsStarter;

        /// <summary>
        /// Params the repository holds for SceneId.Map; entry mode, previous scene and last played
        /// level are read from this one object, and LastPlayedLevel is cleared on it in place.
        /// </summary>
        private MapParams _mapParams;

        /// <summary>
        /// Set before the publishing coroutine starts, so later attempts return at once, even
        /// during the one-second delay.
        /// </summary>
        private bool _isSceneInitializedPublished;

        public MapController(MapView view, SceneParamsRepository sceneParamsRepository, IMapMover mapMover,
            ISocialController socialController, BackgroundLoader backgroundLoader,
            NewSeasonWindowDataController newSeasonWindowDataController, ILevelsController levelsController,
            IArrowController arrowController, MapModel mapModel, SyncFinishedSignal syncFinishedSignal,
            MapMoverChangedSeason mapMoverChangedSeasonSignal, CloudsMovingController cloudsMovingController,
            PopupWindowsStarter popupWindowsStarter)
        {
            _view = view;

            _sceneParamsRepository = sceneParamsRepository;
            _mapMover = mapMover;
            _socialController = socialController;
            _backgroundLoader = backgroundLoader;
            _newSeasonWindowDataController = newSeasonWindowDataController;
            _levelsController = levelsController;
            _arrowController = arrowController;
            _mapModel = mapModel;
            _syncFinishedSignal = syncFinishedSignal;
            _mapMoverChangedSeasonSignal = mapMoverChangedSeasonSignal;
            _cloudsMovingController = cloudsMovingController;
            _popupWindowsStarter = popupWindowsStarter;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<TryToStartOffer>();
            EventSubscriptions.Add<UpdateAceInTheHoleButton>();
            EventSubscriptions.Add<UpdateScratchLotteryButton>();
            EventSubscriptions.Add<CreateInactiveWindowsWhenMapInitialized>();

            // Each subscription here has a matching removal in Dispose; adding one without the
            // other leaves this controller listening after disposal.
            _syncFinishedSignal.Event += SyncFinished;
            _mapMoverChangedSeasonSignal.Event += SetSeason;
            _backgroundLoader.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;

            _mapParams = _sceneParamsRepository.GetParams<MapParams>(SceneId.Map);

            // Runs before CalculateAndSetSeason, whose UpdateMap call refreshes the clouds mover
            // and arrow in this same frame.
            _mapMover.CalculateLimits();

            CalculateAndSetSeason();

            _mapMover.InitializeClouds();

            // The controller is not a MonoBehaviour, so its coroutines run on the view and stop if
            // the view's GameObject is destroyed or deactivated.
            _view.StartCoroutine(InitializingCorotine());

            // Published at the end of setup, before SceneInitialized, which waits for sync,
            // download or the timeout.
            EventPublisher.Publish(new MapInitialized());
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<TryToStartOffer>();
            EventSubscriptions.Remove<UpdateAceInTheHoleButton>();
            EventSubscriptions.Remove<UpdateScratchLotteryButton>();
            EventSubscriptions.Remove<CreateInactiveWindowsWhenMapInitialized>();

            _syncFinishedSignal.Event -= SyncFinished;
            _mapMoverChangedSeasonSignal.Event -= SetSeason;
            _backgroundLoader.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
        }

        /// <summary>
        /// Also handles the mover's season-changed signal; the model ignores out-of-range values,
        /// so UpdateMap then runs with the season it already had.
        /// </summary>
        public void SetSeason(int season)
        {
            _mapModel.CurrentSeason = season;

            UpdateMap();
        }

        /// <summary>
        /// Levels are rebuilt and the background requested on every call; passing false, as
        /// SyncFinished does, skips only the clouds mover and arrow refresh.
        /// </summary>
        public void UpdateMap(bool isSetupMapMover = true)
        {
            _levelsController.InitializeLevels(new LevelsParams(_mapModel.CurrentSeason));

            if (isSetupMapMover)
            {
                _cloudsMovingController.UpdateMapMover();
                _arrowController.UpdateArrow();
            }

            UpdateBackground();
        }

        /// <summary>
        /// Clears the entry on the shared params object, so a later season choice made from these
        /// params falls back to the opened season.
        /// </summary>
        public void ResetLastPlayedLevelData()
        {
            _mapParams.LastPlayedLevel = null;
        }

        /// <summary>
        /// Priority: the last played level's season; else the new-season window's season when that
        /// window is pending and the opened season is below MAX_SEASON_NUMBER; else the opened
        /// season. With no last played level, opened season 2 and a pending window for season 3,
        /// the map starts on 3.
        /// </summary>
        private void CalculateAndSetSeason()
        {
            var newSeason = 0;
            if (_mapParams.LastPlayedLevel != null)
            {
                newSeason = _mapParams.LastPlayedLevel.Season;
            }
            else
            {
                var openedLevel = UserDataHolder.GetOpenedLevel();
                if (_newSeasonWindowDataController.NeedToShowNewSeasonWindow &&
                    openedLevel.OpenedSeason < Parameters.MAX_SEASON_NUMBER)
                {
                    newSeason = _newSeasonWindowDataController.SeasonNumber;
                }
                else
                {
                    newSeason = openedLevel.OpenedSeason;
                }
            }

            SetSeason(newSeason);
        }

        /// <summary>
        /// A failed sync is ignored here; publishing then falls to the background download or the
        /// timeout.
        /// </summary>
        private void SyncFinished(bool isSuccess)
        {
            if (isSuccess)
            {
                UpdateMap(false);

                TryToPublishSceneInitializedEvent();
            }
        }

        private IEnumerator InitializingCorotine()
        {
            // Sync is taking too long, need to publish finished event for visual satisfaction
            yield return new WaitForSeconds(3);

            // Forced, so it publishes even while a sync is running, unless another trigger already
            // published.
            TryToPublishSceneInitializedEvent(true);
        }

        /// <summary>
        /// Non-forced calls are refused while a sync is in progress; a forced call skips that check
        /// but not the once-only flag.
        /// </summary>
        private void TryToPublishSceneInitializedEvent(bool isForcePublish = false)
        {
            if(_isSceneInitializedPublished)
                return;

            if(_socialController.IsSyncStarted() && isForcePublish == false)
                return;

            _isSceneInitializedPublished = true;

            _view.StartCoroutine(SceneInitializedPublishingCoroutine(isForcePublish));
        }

        /// <summary>
        /// A non-forced publish waits one second first; the forced one from the timeout publishes
        /// at once.
        /// </summary>
        private IEnumerator SceneInitializedPublishingCoroutine(bool isForcePublish)
        {
            if(isForcePublish == false)
                yield return new WaitForSeconds(1);

            EventPublisher.Publish(new SceneInitialized(SceneId.Map));

            // In SwitchToNextSeason mode the mover goes on to the next season instead of showing
            // popups, after the last played level is cleared.
            if (_mapParams.Mode == MapEntryMode.SwitchToNextSeason)
            {
                _mapParams.LastPlayedLevel = null;

                _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);

                SoundController.Play(SoundType.NewSeasonClouds);
            }
            else
            {
                // Coming back from the game scene uses the GameExit place; any other previous
                // scene uses Unpause.
                PopupWindowShowPlace popupWindowShowPlace = _mapParams.PreviousScene == SceneId.Game
                    ? PopupWindowShowPlace.GameExit
                    : PopupWindowShowPlace.Unpause;

                _popupWindowsStarter.TryToShowPopupWindows(popupWindowShowPlace);
            }
        }

        private void UpdateBackground()
        {
            _backgroundLoader.RequestSeasonBackground(_mapModel.CurrentSeason);
        }

        /// <summary>
        /// Sprite id 0 of the downloaded collection becomes the background, and the shader is set
        /// on the shared material, so every renderer using that material changes too.
        /// </summary>
        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData data)
        {
            _view.Background.SetSprite(data, 0);

            _view.Background.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("tk2d/BlendVertexColor");
            // Unity releases assets no longer referenced after the swap; the call returns before
            // the unloading is done.
            Resources.UnloadUnusedAssets();

            // Non-forced, so while a sync is running the download alone does not publish.
            TryToPublishSceneInitializedEvent();
        }
    }
}
