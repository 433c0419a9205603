/*
 * Owns the map's level views for whichever season is on screen. At startup it creates 20 normal
 * levels and one paywall level, then reuses them by rerunning Setup with states computed from main
 * progress. Season switches, paywall unlocks and successful syncs each refresh the levels and the
 * arrow for the shown season. The arrow appears only in the player's own unfinished season. It
 * either snaps onto the current level or slides there from the previous one, optionally opening
 * that level on arrival. Level clicks open the start, paywall or lives window, or switch the map's
 * season.
 */
using System;
using System.Collections.Generic;
using Map.Levels.Arrows;
using Map.Levels.Signals;
using Map.Scrolling;
using Match3.Worlds;
using Match3.Worlds.LevelInfo;
using Match3.Worlds.LevelInfo.ClassicWorld;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;
using Match3.Worlds.LevelInfo.ClassicWorld.Paywall;
using Models.Roots.Players.Progress.Main;
using Models.Roots.Players.Progress.Signals;
using Models.Roots.Players.Resources.Lives;
using Models.Roots.Players.Scenes.Map;
using Scenes;
using SocialNetworks.Adapters.SocialUtils;
using Utils.Extensions;
using Windows;
using Windows.Match3Paywall;
using Zenject;

namespace Map.Levels
{
    using Arrow = Map.Levels.Arrows.Arrow;
    using MapModel = Models.Roots.Players.Scenes.Map.MapModel;
    public class LevelsManager : IInitializable, IDisposable
    {
        #region Fields

        private readonly LevelsFactory _levelsFactory;
        private readonly MainProgressModel _mainProgressModel;
        private readonly Arrow _arrow;
        private readonly LivesModel _livesModel;
        private readonly MapScroll _mapScroll;
        private readonly MapModel _mapModel;

        /// <summary>
        /// Not readonly because the += and -= subscriptions below assign the result back to these
        /// fields.
        /// </summary>
        private SeasonsSwitching.Signals.SeasonHasBeenSwitched _seasonHasBeenSwitched;
        private LevelHasBeenClicked _levelHasBeenClicked;
        private PaywallHasBeenUnlocked _paywallHasBeenUnlocked;
        private SelmeTo.Syncronization.SyncProcessHasBeenFinished _syncProcessHasBeenFinished;

        /// <summary>
        /// List index equals the level index within a season, 0 to 19; GetLevelByIndex treats index
        /// 20 as the paywall.
        /// </summary>
        private readonly List<Level> _levels = new List<Level>();
        private Level _paywallLevel;

        #endregion


        #region ClassLifeCycle

        public LevelsManager(
            LevelsFactory levelsFactory,
            MainProgressModel mainProgressModel,
            Arrow arrow,
            SeasonsSwitching.Signals.SeasonHasBeenSwitched seasonHasBeenSwitched,
            LevelHasBeenClicked levelHasBeenClicked,
            LivesModel livesModel,
            MapScroll mapScroll,
            MapModel mapModel,
            PaywallHasBeenUnlocked paywallHasBeenUnlocked,
            SelmeTo.Syncronization.SyncProcessHasBeenFinished syncProcessHasBeenFinished
        )
        {
            _levelsFactory = levelsFactory;
            _mainProgressModel = mainProgressModel;
            _arrow = arrow;
            _seasonHasBeenSwitched = seasonHasBeenSwitched;
            _levelHasBeenClicked = levelHasBeenClicked;
            _livesModel = livesModel;
            _mapScroll = mapScroll;
            _mapModel = mapModel;
            _paywallHasBeenUnlocked = paywallHasBeenUnlocked;
            _syncProcessHasBeenFinished = syncProcessHasBeenFinished;
        }

        #endregion


        #region Methods

        /// <summary>
        /// Handlers are attached before the views are built; the views are only created here, and
        /// their first Setup comes from a later refresh.
        /// </summary>
        public void Initialize()
        {
            _seasonHasBeenSwitched += OnSeasonHasBeenSwitched;
            _levelHasBeenClicked += OnLevelHasBeenClicked;
            _paywallHasBeenUnlocked += OnPaywallHasBeenUnlocked;
            _syncProcessHasBeenFinished += OnSyncProcessHasBeenFinished;

            CreateLevels();
        }

        /// <summary>
        /// Only unsubscribes; the level views are left in the scene.
        /// </summary>
        public void Dispose()
        {
            _seasonHasBeenSwitched -= OnSeasonHasBeenSwitched;
            _levelHasBeenClicked -= OnLevelHasBeenClicked;
            _paywallHasBeenUnlocked -= OnPaywallHasBeenUnlocked;
            _syncProcessHasBeenFinished -= OnSyncProcessHasBeenFinished;
        }

        private void CreateLevels()
        {
            // Twenty matches the per-season count that ClassicLevel uses for its shown number.
            for (int i = 0; i < 20; i++)
            {
                Level instance = _levelsFactory.Create(new LevelsFactoryParams(LevelType.Normal));
                _levels.Add(instance);
            }

            _paywallLevel = _levelsFactory.Create(new LevelsFactoryParams(LevelType.Paywall));
        }

        private void UpdateLevels(int season)
        {
            MainProgressPoint mainProgressPoint = _mainProgressModel.GetProgressPoint();

            // Every view gets fresh params each refresh, because Setup reads all of its state from
            // them.
            for (int i = 0; i < _levels.Count; i++)
            {
                _levels[i].Setup(new ClassicLevelParams(season, i,
                    CalculateStandartLevelState(season, i, mainProgressPoint)));
            }

            _paywallLevel.Setup(new PaywallLevelParams(season, CalculatePaywallLevelState(season, mainProgressPoint)));
        }

        /// <summary>
        /// Only the target season matters here; the source season and reason are ignored.
        /// </summary>
        private void OnSeasonHasBeenSwitched(int fromSeason, int toSeason,
            SeasonsSwitching.SeasonSwitchingReason seasonSwitchingReason)
        {
            UpdateLevels(toSeason);
            UpdateArrow(toSeason);
        }

        private void UpdateArrow(int season)
        {
            MainProgressPoint mainProgressPoint = _mainProgressModel.GetProgressPoint();
            MapParams mapParams = ScenesManager.GetSceneParams<MapParams>(SceneId.Map);

            // The arrow shows only when the shown season is the player's season, not every season
            // is done, and the map was not opened for a season switch.
            bool isArrowActive = season == mainProgressPoint.SeasonNumber
                                 && !mainProgressPoint.AllAvailableSeasonsCompleted
                                 && mapParams.MapStartMode != MapStartMode.SwitchSeason;

            _arrow.gameObject.SetActive(isArrowActive);

            if (!isArrowActive)
            {
                return;
            }

            // Standard start snaps onto the current level, or onto the paywall when LevelNumber is
            // 20, with Z offset by -30.
            if (mapParams.MapStartMode == MapStartMode.Standard)
            {
                _arrow.SetToPosition(GetLevelByIndex(mainProgressPoint.LevelNumber).transform.position.AddZ(-30f));
            }
            else
            {
                // Other modes start one level back, clamped at 0, and slide forward. With
                // LevelNumber 5 the arrow starts on level 4 and moves to level 5; with 0 it starts
                // and ends on level 0.
                _arrow.SetToPosition(_levels[Math.Max(0, mainProgressPoint.LevelNumber - 1)].transform.position
                    .AddZ(-30f));

                System.Action callback = null;

                // Only MoveAndStartLevel opens the level on arrival. It fires the same signal a
                // tap fires, so the click handler's window, scroll and lives checks still apply. A
                // mouse press before arrival cancels it inside Arrow.
                if (mapParams.MapStartMode == MapStartMode.MoveAndStartLevel)
                {
                    callback = () =>
                    {
                        ILevelInfo levelInfo;
                        
                        // The progress point captured when the arrow was updated decides this;
                        // once only the paywall remains, the paywall is opened instead of a
                        // classic level.
                        if (mainProgressPoint.AllLevelsExceptPaywallCompleted)
                        {
                            levelInfo = new PaywallLevelInfo(mainProgressPoint.SeasonNumber);
                        }
                        else
                        {
                            levelInfo = new ClassicLevelInfo(mainProgressPoint.SeasonNumber,
                                mainProgressPoint.LevelNumber);
                        }

                        _levelHasBeenClicked.Fire(levelInfo);
                    };
                }
                
                var levelPosition = GetLevelByIndex(mainProgressPoint.LevelNumber).transform.position;

                _arrow.MoveToPosition(levelPosition, callback);
            }
        }

        /// <summary>
        /// An index equal to the level count, 20, means the slot after the last normal level, which
        /// is the paywall; larger values throw from the list indexer.
        /// </summary>
        private Level GetLevelByIndex(int index)
        {
            if (index == _levels.Count)
            {
                return _paywallLevel;
            }

            return _levels[index];
        }

        private void OnLevelHasBeenClicked(ILevelInfo levelInfo)
        {
            // Clicks are ignored while any window is open or the map is mid season switch.
            if (WindowsManager.GetOpenedWindowsCount() > 0 || _mapScroll.IsSwitchingSeason)
            {
                return;
            }

            // With no lives left, any click opens the lives window instead.
            if (_livesModel.LivesCount > 0)
            {
                // The casts require every info fired on this signal to be a classic-world info,
                // and a Classic-typed one to be a ClassicLevelInfo, or they throw.
                ClassicWorldLevelInfo classicLevelInfo = (ClassicWorldLevelInfo) levelInfo;

                if (classicLevelInfo.LevelType == ClassicWorldLevelType.Classic)
                {
                    var classicLevel =
                        new ClassicLevelInfo(classicLevelInfo.SeasonNumber,
                            ((ClassicLevelInfo) classicLevelInfo).LevelNumber);

                    WindowsManager.OpenWindow(WindowId.Match3Start, new Windows.Match3Start.Match3StartWindowParams(classicLevel));
                }
                else if (classicLevelInfo.LevelType == ClassicWorldLevelType.Paywall)
                {
                    MainProgressPoint mainProgressPoint = _mainProgressModel.GetProgressPoint();

                    // The paywall of the player's own unfinished season opens the paywall window.
                    // A paywall from an earlier season, or any paywall once all seasons are done,
                    // triggers a season switch toward the top border instead.
                    if (mainProgressPoint.SeasonNumber == classicLevelInfo.SeasonNumber
                        && !mainProgressPoint.AllAvailableSeasonsCompleted)
                    {
                        var paywallLevel = new PaywallLevelInfo(classicLevelInfo.SeasonNumber);
                        WindowsManager.OpenWindow(WindowId.Match3Paywall,
                            new Match3PaywallWindowParams(Match3PaywallWindowContext.Map, paywallLevel));
                    }
                    else
                    {
                        _mapScroll.SwitchSeason(ScrollBorder.Top);
                    }
                }
            }
            else
            {
                WindowsManager.OpenWindow(WindowId.Lives, new Windows.Lives.LivesWindowParams(Windows.Lives.LivesWindowOrigin.StartGame));
            }
        }

        /// <summary>
        /// Unlocking changes progress, so the shown season is refreshed.
        /// </summary>
        private void OnPaywallHasBeenUnlocked()
        {
            UpdateLevels(_mapModel.CurrentSeason);
            UpdateArrow(_mapModel.CurrentSeason);
        }

        /// <summary>
        /// A failed sync leaves the map as it was.
        /// </summary>
        private void OnSyncProcessHasBeenFinished(Response response)
        {
            if (response.IsSuccess)
            {
                UpdateLevels(_mapModel.CurrentSeason);
                UpdateArrow(_mapModel.CurrentSeason);
            }
        }

        /// <summary>
        /// Earlier seasons are fully completed and later ones fully inaccessible. In the player's
        /// season, levels before the progress index are completed, that index is current and later
        /// ones are inaccessible. Example: progress season 1 level 4, viewing season 1, gives 0–3
        /// Completed, 4 Current, 5–19 Inaccessible.
        /// </summary>
        private static LevelState CalculateStandartLevelState(int seasonNumber, int levelNumber,
            MainProgressPoint mainProgressPoint)
        {
            LevelState levelState = LevelState.Inaccessible;

            if (seasonNumber < mainProgressPoint.SeasonNumber)
            {
                levelState = LevelState.Completed;
            }
            else if (seasonNumber == mainProgressPoint.SeasonNumber)
            {
                if (levelNumber < mainProgressPoint.LevelNumber)
                {
                    levelState = LevelState.Completed;
                }
                else if (levelNumber > mainProgressPoint.LevelNumber)
                {
                    levelState = LevelState.Inaccessible;
                }
                else
                {
                    levelState = LevelState.Current;
                }
            }

            return levelState;
        }

        /// <summary>
        /// Checks run in order: an earlier season or all seasons done gives Completed before the
        /// except-paywall flag is consulted.
        /// </summary>
        private static LevelState CalculatePaywallLevelState(int seasonNumber, MainProgressPoint mainProgressPoint)
        {
            LevelState levelState;

            if (seasonNumber < mainProgressPoint.SeasonNumber || mainProgressPoint.AllAvailableSeasonsCompleted)
            {
                levelState = LevelState.Completed;
            }
            else if (mainProgressPoint.AllLevelsExceptPaywallCompleted)
            {
                levelState = LevelState.Current;
            }
            else
            {
                levelState = LevelState.Inaccessible;
            }

            return levelState;
        }

        #endregion
    }
}
