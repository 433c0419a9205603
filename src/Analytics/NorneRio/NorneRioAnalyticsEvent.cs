/*
 * Extends the base analytics event with NorneRio player, level, revision, bundle, balance and
 * metric fields, and adds them under snake_case keys when the event is turned into a dictionary.
 * The fields are public and written by the filler and the controller; this class reads them only
 * in ToDictionary. FillNearbyValues derives the three nearby values from the current match's task
 * progress.
 */
using System.Collections.Generic;
using Match3;
using Models;
using Scenes;

namespace Analytics.NorneRio
{
    public class NorneRioAnalyticsEvent : AnalyticsEvent
    {
        /// <summary>
        /// Wire keys for ToDictionary; changing one renames that field in every sent payload.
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
        /// The rewrite's match on screen, or null (the primary starts its levels without ScenesManager); read only by the
        /// rewrite's events, so the primary's events never ask for it.
        /// </summary>
        protected Match3Params _match3Params => ScenesManager.GetSceneParams<Match3Params>(SceneId.Match3);

        public override Dictionary<string, object> ToDictionary()
        {
            // Dictionary.Add throws if the base dictionary already holds one of these keys, so
            // they must stay distinct from the base's keys.
            var dictionary = base.ToDictionary();
            dictionary.Add(PAYING_ALL_TIME_KEY, PayingAllTime);
            dictionary.Add(PAYING_30_DAYS, Paying30Days);
            dictionary.Add(USER_DEV, UserDev);
            dictionary.Add(LEVEL_TRY_COUNT, LevelTryCount);
            dictionary.Add(LEVEL_TRY_MODS, LevelTryMods);
            dictionary.Add(REVISION, Revision);
            dictionary.Add(REVISION_TRY_COUNT, RevisionTryCount);
            dictionary.Add(BUNDLE, Bundle);
            dictionary.Add(BUNDLE_TRY_COUNT, BundleTryCount);
            dictionary.Add(BALANCE, Balance);
            dictionary.Add(BALANCE_TRY_COUNT, BalanceTryCount);
            dictionary.Add(VARIATION, Variation);
            dictionary.Add(FIRST_BUNDLE_ON_LEVEL, FirstBundleOnLevel);
            dictionary.Add(IS_AFTER_WIN, IsAfterWin);
            dictionary.Add(METRIC_KEY, MetricKey);
            dictionary.Add(VALUE1, Value1);
            // String fields that were never set go out as null values rather than being omitted.
            dictionary.Add(BALANCE_ITEM_FULL, BalanceItemFull);
            dictionary.Add(BALANCE_COIN_SOFT, BalanceCoinSoft);
            dictionary.Add(MAX_WIN_LEVEL, MaxWinLevel);
            return dictionary;
        }

        /// <summary>
        /// Value3 to Value5 for the match's first three tasks: 3 if the task has no threshold (Nearly below 0), 1 if
        /// the share done reached it, else 0; a missing task gives 0.
        /// </summary>
        protected void FillNearbyValues()
        {
            // Reads _match3Params, so calling this without Match3 scene params throws a
            // NullReferenceException.
            var levelTasks = _match3Params.LevelModel.Tasks.LevelTasks;
            var currentTasks = Model.Root.Player.Scenes.Match3.Tasks.CurrentTasks;
            // Slots the loop never reaches stay 0, which is how a missing task ends up as 0.
            var values = new int[3];

            // Stops at three tasks or at the number of current tasks, whichever is smaller;
            // levelTasks is indexed with the same i, so it needs at least that many entries.
            for (var i = 0; i < values.Length && i < currentTasks.Count; i++)
            {
                var task = currentTasks[i];
                // Example: Count 10 and RemainingCount 3 give 0.7, so Nearly 0.5 yields 1 and
                // Nearly 0.8 yields 0. The float cast keeps the division from truncating to 0, and
                // a Count of 0 yields NaN or an infinity instead of throwing.
                values[i] = levelTasks[i].Nearly < 0 ? 3
                    : (float) (task.Count - task.RemainingCount) / task.Count >= levelTasks[i].Nearly ? 1 : 0;
            }

            Value3 = values[0];
            Value4 = values[1];
            Value5 = values[2];
        }
    }
}
