/*
 * Daily bonus contract: availability, the current day and its reward, advancing and writing the
 * day and date, consuming a reward, and a separate extra-moves flag that can be reset.
 */
using Rewards;
using UnityEngine;

namespace DailyBonus
{
    public interface IDailyBonusController
    {
        bool IsDailyBonusAvailable();

        DailyBonusRewardData GetRewardForCurrentDay();

        int GetCurrentDay();

        void IncreaseAndWriteDayAndDate();

        /// <summary>
        /// Takes any day number, while GetRewardForCurrentDay uses the controller's own current
        /// day.
        /// </summary>
        DailyBonusRewardData GetRewardForDay(int day);

        bool IsExtraMovesAvailable();

        void ResetExtraMoves();

        void UpdateSavedData();

        void ConsumeReward(DailyBonusRewardData data);
    }
}
