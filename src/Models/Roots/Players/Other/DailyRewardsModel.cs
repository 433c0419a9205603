/*
 * Tracks daily bonus state and decides when a reward can be claimed.
 */
using System;
using Newtonsoft.Json;

namespace Models.Roots.Players.Other
{
    public class DailyRewardsModel : ModelNode
    {
        public DailyRewardsModel()
        {
            this.LastRewardStamp = DateTime.Now.AddDays(-1f);
        }

        public bool IsDailyRewardAvailable()
        {
            // True only on the calendar day after the stamp: a stamp on day 5 allows day 6 but not
            // day 5 or 7; the constructor's one-day backdate makes a fresh player eligible at
            // once.
            return DateTime.Now.Date == this.LastRewardStamp.AddDays(1).Date;
        }

        #region Json

        [JsonProperty("current_daily_bonus_day")]
        public int CurrentDailyBonusDay;

        [JsonProperty("last_reward_stamp")]
        public DateTime LastRewardStamp;

        [JsonProperty("is_additional_moves_available")]
        public bool IsAdditionalMovesAvailable;

        #endregion
    }
}
