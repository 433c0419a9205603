/*
 * Fills the fields common to every NorneRio event. The base filling runs first, then platform,
 * player, build, level and balance data are added. Last, it fires the data-filling signal with the
 * event and the factory's flags, so subscribers work on an already filled event. Location and
 * level are set only while Match3 is the current scene.
 */
using Analytics_Legacy.NorneRio.Signals;
using Bonuses;
using Crystals;
using Currency;
using DG.Tweening.Plugins;
using Experiments;
using Game_Legacy;
using legacy;
using Legacy;
using Lives;
using Models;
using Resources;
using Scenes;
using Scenes.Match3.Bonuses;
using Scenes_Legacy;
using UnityEngine;
using Zenject;

namespace Analytics_Legacy.NorneRio
{
  public class NorneRioAnalyticsEventFiller :
    AnalyticsEventFiller<NorneRioAnalyticsEvent, NorneRioAnalyticsEventFillerParams>, IInitializable
  {
    private readonly ICrystalsController _crystalsController;
    private readonly DiContainer _container;
    private readonly DataFillingFromGameContainerRequiredSignal _dataFillingFromGameContainerRequiredSignal;

    public NorneRioAnalyticsEventFiller (ICoinsController coinsController, ILivesController livesController, IBonusesHolder bonusesHolder,
      AnalyticsConfig analyticsConfig, ICrystalsController crystalsController, DiContainer container,
      DataFillingFromGameContainerRequiredSignal dataFillingFromGameContainerRequiredSignal, LivesConverterForAnalytics livesConverterForAnalytics)
      : base(coinsController, livesController, bonusesHolder, analyticsConfig, livesConverterForAnalytics)
    {
      _crystalsController = crystalsController;
      _container = container;
      _dataFillingFromGameContainerRequiredSignal = dataFillingFromGameContainerRequiredSignal;
    }

    public void Initialize ()
    {
    }

    public override void Fill (NorneRioAnalyticsEvent @event, NorneRioAnalyticsEventFillerParams @params = null)
    {
      base.Fill (@event);

      // Android gets the Android app id; every other platform, editors included, gets the iOS id.
      @event.App = Application.platform == RuntimePlatform.Android ? _analyticsConfig.NorneRioAndroidAppId : _analyticsConfig.NorneRioIOSAppId;
      @event.PayingAllTime = PlayerInfo.PayingAllTime;
      @event.Paying30Days = PlayerInfo.Paying30Days;
      TryParseInstallTime(@event);
      @event.MaxWinLevel = Model.Root.Player.Progress.MainProgress.GetMaxCompletedThroughLevel ();
      // UserDev is true for every application mode except Release.
      @event.UserDev = (ApplicationInfo.Mode != App.ApplicationMode.Release);
      FillLocationModeAndLevel (@event);

      @event.LevelTryMods = GetLevelTryMods ();
      @event.Revision = ApplicationInfo.Revision;
      // Variation and FirstBundleOnLevel are fixed constants here and are not read from game
      // state.
      @event.Variation = 0;
      @event.FirstBundleOnLevel = true;
      @event.BalanceItemFull = GetBalanceItemFull ();
      @event.BalanceCoinSoft = _crystalsController.GetCrystalsCount ();

      // Fired last, so subscribers see the fully filled event and can overwrite any field. The
      // params arrive exactly as given and are null when Fill is called without them.
      _dataFillingFromGameContainerRequiredSignal.Fire (@event, @params);
    }

    /// <summary>
    /// Turns the install time string into seconds since the Unix epoch, as text. For example, one
    /// day after the epoch gives "86400", and fractional seconds show up as decimals. If parsing
    /// fails, InstallTime is left as it was.
    /// </summary>
    private void TryParseInstallTime(NorneRioAnalyticsEvent @event)
    {
      System.DateTime installDate;
      bool parseSuccessful = System.DateTime.TryParse(ApplicationInfo.InstallTime, out installDate);

      if (parseSuccessful )
      {
      @event.InstallTime = installDate.Subtract(new System.DateTime (1970, 1, 1)).TotalSeconds.ToString();
      }
    }

    /// <summary>
    /// Joins five bonus counts with colons in the fixed order Single, Line, Mixer, CrossLines,
    /// Rhombus; the counts 3, 0, 1, 2, 5 give "3:0:1:2:5".
    /// </summary>
    private string GetBalanceItemFull ()
    {
      return string.Format ("{0}:{1}:{2}:{3}:{4}", _bonusesHolder.GetBonusCount (BonusId.Single),
        _bonusesHolder.GetBonusCount (BonusId.Line), _bonusesHolder.GetBonusCount (BonusId.Mixer),
        _bonusesHolder.GetBonusCount (BonusId.CrossLines), _bonusesHolder.GetBonusCount (BonusId.Rhombus));
    }

    /// <summary>
    /// Each active modifier appends its name and a colon, and the trailing colon is removed at the
    /// end. Unlimited lives plus x2 score give "unlim:x2score", and no modifiers give an empty
    /// string. When the Match3 params are null, only the lives check counts.
    /// </summary>
    private string GetLevelTryMods ()
    {
      var mods = string.Empty;
      if (_livesController.IsUnlimitedLives ())
      {
        mods += "unlim:";
      }

      var gameParams = SceneParamsHolder.GetParams<Game_Legacy.GameParams> (SceneId.Match3);
      if (gameParams != null)
      {
        if (gameParams.IsX2Mode)
        {
          mods += "x2score:";
        }

        if (gameParams.IsExtraMovesFromDailyBonus)
        {
          mods += "extramoves:";
        }
      }

      if (!string.IsNullOrEmpty (mods))
      {
        mods = mods.Remove (mods.Length - 1);
      }

      return mods;
    }

    /// <summary>
    /// For a normal level with Season 2 and Level 4, the level is 2*20+4+1 = 45. A paywall in
    /// Season 2 gives 3, and meta-world Level 4 gives 5. Outside Match3, or for any other level
    /// type, LocationMode and Level keep their earlier values; the unknown type is only logged.
    /// </summary>
    private void FillLocationModeAndLevel (NorneRioAnalyticsEvent @event)
    {
      if (ScenesManager_Legacy.CurrentSceneId == SceneId.Match3)
      {
        var gameParams = SceneParamsHolder.GetParams<Game_Legacy.GameParams> (SceneId.Match3);
        switch (gameParams.LevelType)
        {
          case LevelType.Normal:
            @event.LocationMode = "normal";
            @event.Level = gameParams.Season * 20 + gameParams.Level + 1;
            break;
          case LevelType.PayWall:
            @event.LocationMode = "paywall";
            @event.Level = gameParams.Season + 1;
            break;
          case LevelType.Metaworld:
          case LevelType.MetaworldV2:
            @event.LocationMode = "special";
            @event.Level = gameParams.Level + 1;
            break;
          default:
            Log.Info ("No implementation for " + gameParams.LevelType, LogContext.Default);
            break;
        }
      }
    }
  }
}
