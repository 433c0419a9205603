/*
 * Holds the NorneRio-specific analytics fields on top of the base event and flattens them into a
 * dictionary. The fields are public and are set directly by the filler, the controller and signal
 * subscribers. ToDictionary adds each field under a fixed snake_case key after the base entries.
 */
using System.Collections.Generic;
using Zenject;

namespace Analytics_Legacy.NorneRio
{
  public class NorneRioAnalyticsEvent : AnalyticsEvent
  {
    /// <summary>
    /// These constants are the wire names used as dictionary keys; renaming one changes the key
    /// that receivers see for that field.
    /// </summary>
    private const string PAYING_ALL_TIME_KEY = "paying_all_time";
    private const string PAYING_30_DAYS = "paying_30_days";
    private const string USER_DEV = "user_dev";
    private const string LEVEL_TRY_COUNT = "level_try_count";
    private const string LEVEL_TRY_MODS = "level_try_mods";
    private const string REVISION = "revision";
    private const string REVISION_TRY_COUNT = "revision_try_count";
    private const string BUNDLE = "bundle";
    private const string BUNDLE_TRY_COUNT = "bundle_try_count";
    private const string BALANCE = "balance";
    private const string BALANCE_TRY_COUNT = "balance_try_count";
    private const string VARIATION = "variation";
    private const string FIRST_BUNDLE_ON_LEVEL = "first_bundle_on_level";
    private const string IS_AFTER_WIN = "is_after_win";
    private const string METRIC_KEY = "metric_key";
    private const string VALUE1 = "value1";
    private const string BALANCE_ITEM_FULL = "balance_item_full";
    private const string BALANCE_COIN_SOFT = "balance_coin_soft";
    private const string MAX_WIN_LEVEL = "max_win_level";

    public NorneRioAnalyticsEvent ()
    {
    }

    public bool PayingAllTime;
    public bool Paying30Days;
    public int MaxWinLevel;
    public bool UserDev;
    public int LevelTryCount;
    public string LevelTryMods;
    public int Revision;
    public int RevisionTryCount;
    public string Bundle;
    public int BundleTryCount;
    public int Balance;
    public int BalanceTryCount;
    public int Variation;
    public bool FirstBundleOnLevel;
    public bool IsAfterWin;
    public int MetricKey;
    public int Value1;
    public string BalanceItemFull;
    public int BalanceCoinSoft;

    /// <summary>
    /// Extends the base dictionary in place. Dictionary.Add throws on a key that is already
    /// present, so none of these keys may also be added by the base. Unset strings go in as null,
    /// and unset numbers and flags as 0 and false, so every key is always present.
    /// </summary>
    public override Dictionary<string, object> ToDictionary ()
    {
      var dict = base.ToDictionary ();
      dict.Add (PAYING_ALL_TIME_KEY, PayingAllTime);
      dict.Add (PAYING_30_DAYS, Paying30Days);
      dict.Add (USER_DEV, UserDev);
      dict.Add (LEVEL_TRY_COUNT, LevelTryCount);
      dict.Add (LEVEL_TRY_MODS, LevelTryMods);
      dict.Add (REVISION, Revision);
      dict.Add (REVISION_TRY_COUNT, RevisionTryCount);
      dict.Add (BUNDLE, Bundle);
      dict.Add (BUNDLE_TRY_COUNT, BundleTryCount);
      dict.Add (BALANCE, Balance);
      dict.Add (BALANCE_TRY_COUNT, BalanceTryCount);
      dict.Add (VARIATION, Variation);
      dict.Add (FIRST_BUNDLE_ON_LEVEL, FirstBundleOnLevel);
      dict.Add (IS_AFTER_WIN, IsAfterWin);
      dict.Add (METRIC_KEY, MetricKey);
      dict.Add (VALUE1, Value1);
      dict.Add (BALANCE_ITEM_FULL, BalanceItemFull);
      dict.Add (BALANCE_COIN_SOFT, BalanceCoinSoft);
      dict.Add (MAX_WIN_LEVEL, MaxWinLevel);

      return dict;
    }

  }
}
