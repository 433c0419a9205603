/*
 * Holds the NorneRio-specific fields of an analytics event and flattens them into the string-keyed
 * dictionary that the base class produces. Each public field pairs with one key constant.
 * ToDictionary appends the fields in a fixed order after the base entries.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Analytics.NorneRio
{
    public class NorneRioAnalyticsEvent : AnalyticsEvent
    {
        /// <summary>
        /// The constant values become the dictionary keys, so changing one changes the key in every
        /// event dictionary produced here.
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
        private const string FIRST_BUNDLE_ON_LEVEL = "first_bunble_on_level";
        private const string IS_AFTER_WIN = "is_after_win";
        private const string METRIC_KEY = "metric_key";
        private const string VALUE1 = "value1";
        private const string BALANCE_ITEM_FULL = "balance_item_full";
        private const string BALANCE_COIN_SOFT = "balance_coin_soft";
        private const string MAX_WIN_LEVEL = "max_win_level";

        /// <summary>
        /// Most fields are set by NorneRioAnalyticsEventFiller, and MetricKey is set by the
        /// controller. Any field left unset keeps its type default (false, 0 or null) and is still
        /// added to the dictionary.
        /// </summary>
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
        /// Uses Add rather than the indexer, so a key already placed by the base dictionary makes
        /// Add throw ArgumentException instead of overwriting it. Null strings such as Bundle go in
        /// as null values. MaxWinLevel is added last, after BalanceCoinSoft, even though its field
        /// is declared earlier.
        /// </summary>
        public override Dictionary<string, object> ToDictionary()
        {
            var result = base.ToDictionary();
            result.Add(PAYING_ALL_TIME_KEY, PayingAllTime);
            result.Add(PAYING_30_DAYS, Paying30Days);
            result.Add(USER_DEV, UserDev);
            result.Add(LEVEL_TRY_COUNT, LevelTryCount);
            result.Add(LEVEL_TRY_MODS, LevelTryMods);
            result.Add(REVISION, Revision);
            result.Add(REVISION_TRY_COUNT, RevisionTryCount);
            result.Add(BUNDLE, Bundle);
            result.Add(BUNDLE_TRY_COUNT, BundleTryCount);
            result.Add(BALANCE, Balance);
            result.Add(BALANCE_TRY_COUNT, BalanceTryCount);
            result.Add(VARIATION, Variation);
            result.Add(FIRST_BUNDLE_ON_LEVEL, FirstBundleOnLevel);
            result.Add(IS_AFTER_WIN, IsAfterWin);
            result.Add(METRIC_KEY, MetricKey);
            result.Add(VALUE1, Value1);
            result.Add(BALANCE_ITEM_FULL, BalanceItemFull);
            result.Add(BALANCE_COIN_SOFT, BalanceCoinSoft);
            result.Add(MAX_WIN_LEVEL, MaxWinLevel);
            return result;
        }
    }
}
