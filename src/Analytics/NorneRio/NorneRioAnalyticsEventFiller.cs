/*
 * Populates a NorneRio event with app, player, level and balance data before it is sent. Fill runs
 * the base filler first, then reads global player and application state, the current scene and the
 * Game scene params. It finally fires a signal with the event and the caller's params so listeners
 * can add data available only inside the game. Level fields come from the held Game scene params
 * and keep their defaults when none are held.
 */
using System;
using Analytics.NorneRio.Signals;
using Bonuses;
using Coins;
using Game;
using PlayerData;
using Scenes;
using UnityEngine;
using Zenject;
using Application = UnityEngine.Application;
using Currency;

namespace Analytics.NorneRio
{
    public class NorneRioAnalyticsEventFiller : AnalyticsEventFiller<NorneRioAnalyticsEvent, NorneRioAnalyticsEventFillerParams>, IInitializable
    {
        private readonly IScenesController _scenesController;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly Crystals.ICrystalsController _crystalsController;
        private readonly DiContainer _container;
        private readonly DataFillingFromGameContainerRequiredSignal.Trigger _dataFillingFromGameContainerRequiredSignal;

        public NorneRioAnalyticsEventFiller(ICoinsController coinsController,
            Lives.ILivesController livesController,
            IBonusesController bonusesController,
            AnalyticsConfig analyticsConfig,
            IScenesController scenesController,
            SceneParamsHolder sceneParamsHolder,
            Crystals.ICrystalsController crystalsController, 
            DiContainer container,
            DataFillingFromGameContainerRequiredSignal.Trigger dataFillingFromGameContainerRequiredSignal,
            Lives.LivesConverterForAnalytics livesConverterForAnalytics) 
            : base(coinsController, livesController, bonusesController, analyticsConfig, livesConverterForAnalytics)
        {
            _scenesController = scenesController;
            _sceneParamsHolder = sceneParamsHolder;
            _crystalsController = crystalsController;
            _container = container;
            _dataFillingFromGameContainerRequiredSignal = dataFillingFromGameContainerRequiredSignal;
        }

        public void Initialize()
        {

        }
        
        /// <summary>
        /// Assumes the Level matching the Game scene params exists when those params are held. Without
        /// Game scene params the level fields are left unset.
        /// </summary>
        public override void Fill(NorneRioAnalyticsEvent @event, NorneRioAnalyticsEventFillerParams @params = null)
        {
            base.Fill(@event);
            
            // Any platform other than Android, including the editor, gets the iOS app id.
            @event.App = Application.platform == RuntimePlatform.Android ? _analyticsConfig.NorneRioAndroidAppId : _analyticsConfig.NorneRioIOSAppId;
            @event.PayingAllTime = PlayerInfo.PayingAllTime;
            @event.Paying30Days = PlayerInfo.Paying30Days;
            

            // Leaves InstallTime unset when the stored install time does not parse.
            TryParseInstallTime(@event);
            
            OpenedLevelWithSeasonData openedLevel = UserDataHolder.GetOpenedLevel();
            if (openedLevel != null)
            {
                // Example: season 2, level 5 gives 45; unlike the Level set for the Game scene, no
                // 1 is added.
                @event.MaxWinLevel = openedLevel.OpenedSeason * 20 + openedLevel.OpenedLevel;
            }

            @event.UserDev = ApplicationInfo.IsDeveloperMode;

            FillLocationModeAndLevel(@event);

            GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            @event.LevelTryMods = GetLevelTryMods();
            @event.Revision = ApplicationInfo.Revision;
            // Variation and FirstBundleOnLevel are fixed at 0 and true for every event.
            @event.Variation = 0;
            @event.FirstBundleOnLevel = true;
            if (gameParams != null)
            {
                Level level = UserDataHolder.GetLevel<Level>(gameParams.Season, gameParams.Level, gameParams.LevelType);

                @event.LevelTryCount = level.LevelTryCount;
                @event.RevisionTryCount = level.RevisionTryCount;
                @event.Bundle = level.Bundle;
                @event.BundleTryCount = level.BundleTryCount;
                // A zero balance is replaced by a fixed constant, so 0 never reaches the payload.
                if (level.Balance != 0)
                {
                    @event.Balance = level.Balance;
                }
                else
                {
                    @event.Balance = 1612200000;
                }
                @event.BalanceTryCount = level.BalanceTryCount;
                @event.IsAfterWin = gameParams.UserWonThisLevelBefore;
            }

            @event.BalanceItemFull = GetBalanceItemFull();
            @event.BalanceCoinSoft = _crystalsController.GetCrystalsCount();

            // Fired last so listeners see every field set above; params is null when Fill is
            // called with its default.
            _dataFillingFromGameContainerRequiredSignal.Fire(@event, @params);
        }

        private void TryParseInstallTime(NorneRioAnalyticsEvent @event)
        {
            DateTime installTime;
            if (DateTime.TryParse(ApplicationInfo.InstallTime, out installTime))
            {
                // Seconds since the Unix epoch as a string; DateTime subtraction ignores Kind, and
                // the double's default ToString can carry a fractional part.
                @event.InstallTime = installTime.Subtract(new DateTime(1970, 1, 1)).TotalSeconds.ToString();
            }
        }

        private string GetBalanceItemFull()
        {
            // Counts in the fixed order Single, Line, Mixer, CrossLines, Rhombus, for example
            // "3:0:1:0:2".
            return string.Format(
                "{0}:{1}:{2}:{3}:{4}", 
                _bonusesController.GetBonusCount(BonusType.Single),
                _bonusesController.GetBonusCount(BonusType.Line),
                _bonusesController.GetBonusCount(BonusType.Mixer),
                _bonusesController.GetBonusCount(BonusType.CrossLines),
                _bonusesController.GetBonusCount(BonusType.Rhombus));
        }

        private string GetLevelTryMods()
        {
            // Each modifier is appended with a trailing colon and the last colon is stripped, so
            // unlimited lives plus x2 mode give "unlim:x2score" and no modifiers give an empty
            // string.
            string levelTryMods = string.Empty;
            if(_livesController.IsUnlimitedLives())
                levelTryMods += "unlim" + ":";
            GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
            if (gameParams != null)
            {
                if (gameParams.IsX2Mode)
                    levelTryMods += "x2score" + ":";
                if (gameParams.IsExtraMovesFromDailyBonus)
                    levelTryMods += "extramoves" + ":"; 
            }

            // Guards Remove against an empty string, where Length - 1 would be -1 and throw.
            if (!string.IsNullOrEmpty(levelTryMods))
                levelTryMods = levelTryMods.Remove(levelTryMods.Length - 1);
            return levelTryMods;
        }

        private void FillLocationModeAndLevel(NorneRioAnalyticsEvent @event)
        {
            // In the Game scene the Game params are read without a null check, so they must be
            // held whenever Game is the current scene.
            if (_scenesController.CurrentScene == SceneId.Game)
            {
                GameParams gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);
                switch (gameParams.LevelType)
                {
                    case LevelType.Normal:
                        @event.LocationMode = "normal";
                        // Level is one-based across seasons of 20: season 2, level 5 becomes 46.
                        @event.Level = gameParams.Season * 20 + gameParams.Level + 1;
                        break;
                    case LevelType.PayWall:
                        @event.LocationMode = "paywall";
                        // Paywall levels are counted per season: season 0 becomes 1.
                        @event.Level = gameParams.Season + 1;
                        break;
                    case LevelType.Metaworld:
                    case LevelType.MetaworldV2:
                        @event.LocationMode = "special";
                        @event.Level = gameParams.Level + 1;
                        break;
                    default:
                        // Any other level type is only logged, leaving LocationMode and Level
                        // unset.
                        Log.Info("No implementation for " + gameParams.LevelType, LogContext.Default);
                        break;
                }
            }
            else
            {
                // Outside the Game scene Level is left unset and only the mode is chosen:
                // "special" for metaworld scenes, "normal" otherwise.
                if (_scenesController.CurrentScene.IsAnyMetaworld())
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
}
