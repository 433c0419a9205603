/*
 * Fills a NorneRio analytics event with player, level, scene and balance data. base.Fill runs
 * first; this class then adds the app id, paying flags, level progress and try counts, location
 * mode, and bonus and crystal balances. At the end it publishes
 * DataFillingFromGameContainerRequired with the event and its params so subscribed handlers can
 * add more data. Game-scene params come from SceneParamsRepository and may be absent, in which
 * case the level-based fields are skipped. Initialize registers two handler types.
 */
using Mitaro.TreasureHunters.Analytics.NorneRio.Events;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Crystals;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Analytics.NorneRio
{
    public class NorneRioAnalyticsEventFiller : AnalyticsEventFiller<NorneRioAnalyticsEvent, NorneRioAnalyticsEventFillerParams>, IInitializable
    {
        private readonly IScenesController _scenesController;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly ICrystalsController _crystalsController;
        private readonly DiContainer _container;

        public NorneRioAnalyticsEventFiller(ICoinsController coinsController, ILivesController livesController, IBonusesController bonusesController, AnalyticsConfig analyticsConfig, IScenesController scenesController, SceneParamsRepository sceneParamsRepository, ICrystalsController crystalsController, DiContainer container)
            : base(coinsController, livesController, bonusesController, analyticsConfig)
        {
            _scenesController = scenesController;
            _sceneParamsRepository = sceneParamsRepository;
            _crystalsController = crystalsController;
            _container = container;
        }

        /// <summary>
        /// Zenject calls this through IInitializable. It adds two handler types to
        /// EventSubscriptions, whose names match the events published by Fill and by the
        /// controller's win event.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.FillDataFromGameContainer>();
            EventSubscriptions.Add<EventHandlers.FillUsedMovesInWinGameEvent>();
        }

        public override void Fill(NorneRioAnalyticsEvent @event, NorneRioAnalyticsEventFillerParams @params = null)
        {
            // base.Fill gets no params. The params are forwarded only at the end, through the
            // published event.
            base.Fill(@event);
            // Every platform other than Android, the editor included, gets the iOS app id.
            @event.App = Application.platform == RuntimePlatform.Android ? _analyticsConfig.NorneRioAndroidAppId : _analyticsConfig.NorneRioIOSAppId;
            @event.PayingAllTime = PlayerInfo.PayingAllTime;
            @event.Paying30Days = PlayerInfo.Paying30Days;
            var openedLevel = UserDataHolder.GetOpenedLevel();
            // OpenedSeason 2 and OpenedLevel 5 give 2 * 20 + 5 = 45. Unlike Level below, there is
            // no +1 here. With no opened level, MaxWinLevel is left unset.
            if (openedLevel != null)
                @event.MaxWinLevel = (openedLevel.OpenedSeason * 20) + openedLevel.OpenedLevel;
            @event.UserDev = ApplicationInfo.IsDeveloperMode;
            FillLocationModeAndLevel(@event);
            var gameParams = _sceneParamsRepository.GetParams<Game.GameParams>(SceneId.Game);
            // Game scene params may be absent outside the game scene; level fields are then left unset.
            var level = gameParams != null ? UserDataHolder.GetLevel<PlayerData.Level>(gameParams.Season, gameParams.Level, gameParams.LevelType) : null;
            if (level != null) @event.LevelTryCount = level.LevelTryCount;
            // Computed even without game params, since unlimited lives alone can set it.
            @event.LevelTryMods = GetLevelTryMods();
            @event.Revision = ApplicationInfo.Revision;
            if (level != null)
            {
                @event.RevisionTryCount = level.RevisionTryCount;
                @event.Bundle = level.Bundle;
                @event.BundleTryCount = level.BundleTryCount;
                @event.Balance = level.Balance;
                @event.BalanceTryCount = level.BalanceTryCount;
            }
            // Variation and FirstBundleOnLevel are fixed values and are not read from any data.
            @event.Variation = 0;
            @event.FirstBundleOnLevel = true;
            if (gameParams != null) @event.IsAfterWin = gameParams.UserWonThisLevelBefore;
            @event.BalanceItemFull = GetBalanceItemFull();
            // BalanceCoinSoft takes the crystal count, not a coin count.
            @event.BalanceCoinSoft = _crystalsController.GetCrystalsCount();
            // Published last, so handlers receive the event with every field above already set.
            // The params carry the used-moves and moves-limit flags to them.
            EventPublisher.Publish(new DataFillingFromGameContainerRequired(@event, @params));
        }

        private string GetBalanceItemFull()
        {
            // Joins five bonus counts with colons in a fixed order: Single, Line, Mixer,
            // CrossLines, Rhombus. For example, counts 3, 0, 1, 2, 0 give "3:0:1:2:0".
            return string.Format("{0}:{1}:{2}:{3}:{4}", _bonusesController.GetBonusCount(BonusType.Single), _bonusesController.GetBonusCount(BonusType.Line),
                _bonusesController.GetBonusCount(BonusType.Mixer), _bonusesController.GetBonusCount(BonusType.CrossLines), _bonusesController.GetBonusCount(BonusType.Rhombus));
        }

        /// <summary>
        /// Each active mode is appended with a trailing colon. Unlimited lives plus x2 mode give
        /// "unlim:x2score:" before trimming; with no active mode the result stays empty.
        /// </summary>
        private string GetLevelTryMods()
        {
            string result = string.Empty;
            if (_livesController.IsUnlimitedLives()) result += "unlim:";
            GameParams gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            if (gameParams != null)
            {
                if (gameParams.IsX2Mode) result += "x2score:";
                if (gameParams.IsExtraMovesFromDailyBonus) result += "extramoves:";
            }
            // Trims the trailing colon only when something was added, because Remove at index -1
            // on an empty string would throw.
            if (!string.IsNullOrEmpty(result)) result = result.Remove(result.Length - 1);
            return result;
        }

        private void FillLocationModeAndLevel(NorneRioAnalyticsEvent @event)
        {
            // Outside the game scene only LocationMode is set, and Level is left untouched.
            if (_scenesController.CurrentScene == SceneId.Game)
            {
                // Read without a null check, so game params must exist whenever the current scene
                // is Game.
                Game.GameParams gameParams = _sceneParamsRepository.GetParams<Game.GameParams>(SceneId.Game);
                switch (gameParams.LevelType)
                {
                    case LevelType.Normal:
                        @event.LocationMode = "normal";
                        // Season 2, level 5 gives 2 * 20 + 5 + 1 = 46, one more than the
                        // MaxWinLevel formula gives for the same pair.
                        @event.Level = gameParams.Season * 20 + gameParams.Level + 1;
                        break;
                    case LevelType.PayWall:
                        @event.LocationMode = "paywall";
                        // Paywall levels are numbered by season alone: season 3 gives level 4.
                        @event.Level = gameParams.Season + 1;
                        break;
                    case LevelType.Metaworld:
                    case LevelType.MetaworldV2:
                        @event.LocationMode = "special";
                        // Metaworld levels ignore the season: level 0 gives 1.
                        @event.Level = gameParams.Level + 1;
                        break;
                    default:
                        // Any other level type only logs, leaving LocationMode and Level as they
                        // were.
                        Log.Info("No implementation for " + gameParams.LevelType, LogContext.Default);
                        break;
                }
            }
            else if (SceneIdExtensions.IsAnyMetaworld(_scenesController.CurrentScene))
            {
                @event.LocationMode = "special";
            }
            else
            {
                @event.LocationMode = "normal";
            }
        }
    }
}
