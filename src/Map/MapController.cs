/*
 * Drives the map scene's startup and its season display. Initialize registers event handlers and
 * signal callbacks, reads the scene's MapParams, sets the mover limits, picks and applies the
 * starting season, and then starts a fallback coroutine and publishes MapInitialized. Applying a
 * season stores it in the model, rebuilds the levels, can refresh the clouds mover and the arrow,
 * and requests that season's background. The scene-initialized event is published at most once, by
 * a successful sync, a finished background download or a forced 3-second timeout. Unforced
 * attempts are skipped while the social controller reports a sync started. After publishing, the
 * controller either starts the next-season switch or shows popup windows.
 */
using System.Collections;
using Map.MapMoving;
using Map.MapMoving.Signals;
using RegularOffers.AceInTheHole.EventHandlers;
using Scenes;
using Scenes.Events;
using Social;
using Sound;
using UnityEngine;
using Windows.NewSeason;
using Windows.RegularOffers;
using Windows.ScratchLottery.EventHandlers;

namespace Map
{
    public class MapController : IMapController, Zenject.IInitializable, System.IDisposable
    {
        private readonly MapView _view;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly IMapMover _mapMover;
        private readonly ISocialController _socialController;
        private readonly BackgroundLoading.BackgroundLoader _backgroundLoader;
        private readonly NewSeasonWindowDataController _newSeasonWindowDataController;
        private readonly Levels.ILevelsController _levelsController;
        private readonly IArrowController _arrowController;
        private readonly MapModel _mapModel;
        private readonly Sync.Signals.SyncFinishedSignal _syncFinishedSignal;
        private readonly MapMoverChangedSeason _mapMoverChangedSeasonSignal;
        private readonly Clouds.CloudsMovingController _cloudsMovingController;
        private readonly PopupWindows.PopupWindowsStarter _popupWindowsStarter;
        /// <summary>
        /// Fetched in Initialize, so every member that reads it must run after Initialize.
        /// </summary>
        private MapParams _mapParams;
        /// <summary>
        /// Set before the publishing coroutine starts, so later attempts return at once even while
        /// the one-second delay is still running.
        /// </summary>
        private bool _isSceneInitializedPublished;

        public MapController(MapView view, SceneParamsHolder sceneParamsHolder, IMapMover mapMover,
            ISocialController socialController, BackgroundLoading.BackgroundLoader backgroundLoader,
            NewSeasonWindowDataController newSeasonWindowDataController, Levels.ILevelsController levelsController,
            IArrowController arrowController, MapModel mapModel,
            Sync.Signals.SyncFinishedSignal syncFinishedSignal, MapMoverChangedSeason mapMoverChangedSeasonSignal,
            Clouds.CloudsMovingController cloudsMovingController,
            PopupWindows.PopupWindowsStarter popupWindowsStarter)
        {
            _view = view;
            _sceneParamsHolder = sceneParamsHolder;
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
            // Each handler type added here has a matching removal in Dispose, and the two lists
            // must stay paired.
            EventSubscriptions.Add<TryToStartOffer>();
            EventSubscriptions.Add<UpdateAceInTheHoleButton>();
            EventSubscriptions.Add<UpdateScratchLotteryButton>();
            EventSubscriptions.Add<EventHandlers.CreateInactiveWindowsWhenMapInitialized>();
            // SetSeason is attached straight to the mover's season signal, so a cloud-drag switch
            // ends in the same UpdateMap path as startup.
            _syncFinishedSignal.Event += SyncFinished;
            _mapMoverChangedSeasonSignal.Event += SetSeason;
            _backgroundLoader.OnSeasonBackgroundDownloaded += OnSeasonBackgroundDownloaded;
            // Must come before CalculateAndSetSeason, which reads LastPlayedLevel from these
            // params.
            _mapParams = _sceneParamsHolder.GetParams<MapParams>(SceneId.Map);
            _mapMover.CalculateLimits();
            CalculateAndSetSeason();
            _mapMover.InitializeClouds();
            // The coroutine runs on the view's MonoBehaviour because this class is a plain object;
            // it forces publication after 3 seconds if nothing else has published by then.
            _view.StartCoroutine(InitializingCorotine());
            // Published synchronously at the end of Initialize, so handlers registered above
            // already see the season that has been set.
            EventPublisher.Publish(new Events.MapInitialized());
        }

        /// <summary>
        /// Undoes every subscription made in Initialize.
        /// </summary>
        public void Dispose()
        {
            EventSubscriptions.Remove<TryToStartOffer>();
            EventSubscriptions.Remove<UpdateAceInTheHoleButton>();
            EventSubscriptions.Remove<UpdateScratchLotteryButton>();
            EventSubscriptions.Remove<EventHandlers.CreateInactiveWindowsWhenMapInitialized>();
            _syncFinishedSignal.Event -= SyncFinished;
            _mapMoverChangedSeasonSignal.Event -= SetSeason;
            _backgroundLoader.OnSeasonBackgroundDownloaded -= OnSeasonBackgroundDownloaded;
        }

        /// <summary>
        /// The model ignores values outside 0 to 50, so an out-of-range season keeps the old one,
        /// yet the levels are still rebuilt and its background is requested again.
        /// </summary>
        public void SetSeason(int season)
        {
            _mapModel.CurrentSeason = season;
            UpdateMap();
        }

        /// <summary>
        /// Passing false, as SyncFinished does, rebuilds only the levels and the background and
        /// leaves the clouds mover and the arrow untouched.
        /// </summary>
        public void UpdateMap(bool isSetupMapMover = true)
        {
            _levelsController.InitializeLevels(new Levels.LevelsParams(_mapModel.CurrentSeason));

            if (isSetupMapMover)
            {
                _cloudsMovingController.UpdateMapMover();
                _arrowController.UpdateArrow();
            }

            UpdateBackground();
        }

        /// <summary>
        /// Only clears the field; the current season is not recalculated.
        /// </summary>
        public void ResetLastPlayedLevelData()
        {
            _mapParams.LastPlayedLevel = null;
        }

        /// <summary>
        /// Priority goes to the last played level's season, then to the new-season window's season
        /// when that window is pending and the opened season is below 51, then to the opened
        /// season. Example: no last level, a pending window with SeasonNumber 4 and opened season 3
        /// give season 4.
        /// </summary>
        private void CalculateAndSetSeason()
        {
            var season = 0;

            if (_mapParams.LastPlayedLevel != null)
                season = _mapParams.LastPlayedLevel.Season;
            else
            {
                var openedLevelWithSeasonData = UserDataHolder.GetOpenedLevel();
                if (_newSeasonWindowDataController.NeedToShowNewSeasonWindow &&
                    51 > openedLevelWithSeasonData.OpenedSeason)
                    season = _newSeasonWindowDataController.SeasonNumber;
                else
                    season = openedLevelWithSeasonData.OpenedSeason;
            }

            SetSeason(season);
        }

        /// <summary>
        /// A failed sync changes nothing, and the 3-second timeout still publishes.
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
            //dirty hack for such a long loading
            yield return new WaitForSeconds(3f);
            TryToPublishSceneInitializedEvent(isForcePublish: true);
        }

        /// <summary>
        /// Example: the background arrives while a sync runs, so this returns; the sync then
        /// succeeds and publishes after one second; the 3-second timeout later finds the flag set
        /// and returns.
        /// </summary>
        private void TryToPublishSceneInitializedEvent(bool isForcePublish = false)
        {
            if (_isSceneInitializedPublished)
                return;

            if (_socialController.IsSyncStarted() && !isForcePublish)
                return;

            _isSceneInitializedPublished = true;
            _view.StartCoroutine(SceneInitializedPublishingCoroutine(isForcePublish));
        }

        /// <summary>
        /// Forced publication skips the one-second wait.
        /// </summary>
        private IEnumerator SceneInitializedPublishingCoroutine(bool isForcePublish)
        {
            if (!isForcePublish)
                yield return new WaitForSeconds(1f);

            EventPublisher.Publish(new SceneInitialized(SceneId.Map));

            // The next-season entry mode clears the last played level and animates the mover one
            // season forward instead of showing popups.
            if (_mapParams.Mode == MapEntryMode.SwitchToNextSeason)
            {
                _mapParams.LastPlayedLevel = null;
                _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
                SoundPlayer.Play(SoundType.NewSeasonClouds);
            }
            else
            {
                // AfterLevel is chosen only when arriving from the Game scene; any other previous
                // scene counts as AppStart.
                var popupWindowShowPlace = _mapParams.PreviousScene == SceneId.Game
                    ? PopupWindowShowPlace.AfterLevel
                    : PopupWindowShowPlace.AppStart;
                _popupWindowsStarter.TryToShowPopupWindows(popupWindowShowPlace);
            }
        }

        private void UpdateBackground()
        {
            _backgroundLoader.RequestSeasonBackground(_mapModel.CurrentSeason);
        }

        /// <summary>
        /// Runs for every downloaded season background, including those requested after a season
        /// switch; once the flag is set, the publish attempt returns immediately.
        /// </summary>
        private void OnSeasonBackgroundDownloaded(tk2dSpriteCollectionData data)
        {
            _view.Background.SetSprite(data, 0);
            // The shader is looked up by name at runtime, so Shader.Find returns it only if it is
            // included in the build.
            _view.Background.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("tk2d/BlendVertexColor");
            // Unloads assets that nothing references any more after the sprite swap.
            Resources.UnloadUnusedAssets();
            TryToPublishSceneInitializedEvent();
        }
    }
}
