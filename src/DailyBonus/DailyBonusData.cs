/*
 * Saved daily bonus state: a migration flag, the last claim date, the current day index and an
 * extra-moves flag. It round-trips through JSON, because the JSON constructor reads the same four
 * keys that ToJsonObject writes.
 */
using System;

namespace DailyBonus
{
	[Serializable]
	public class DailyBonusData
	{
		private const string IS_TRANSFERRED_FROM_USER_DATA_HOLDER_KEY = "is_transferred_from_user_data_holder";
		private const string LAST_DAILY_BONUS_REWARD_DATE = "last_daily_bonus_reward_date";
		private const string CURRENT_DAILY_BONUS_DAY = "current_daily_bonus_day";
		private const string IS_ADDITIONAL_MOVES_AVAILABLE_KEY = "is_additional_moves_available";

		public bool IsTransferredFromUserDataHolder;
		public DateTime LastDailyBonusRewardDate;
		/// <summary>
		/// Index into the controller's REWARDS, 0 to 6.
		/// </summary>
		public int CurrentDailyBonusDay;
		public bool IsAdditionalMovesAvailable;

		public DailyBonusData()
		{
			// A new player's last claim is set to yesterday, so the bonus is claimable on first
			// launch.
			LastDailyBonusRewardDate = DateTime.Now.AddDays(-1);
		}

		public DailyBonusData(JsonObject.JSON json)
		{
			IsTransferredFromUserDataHolder = json.ToBoolean(IS_TRANSFERRED_FROM_USER_DATA_HOLDER_KEY);

			// Stored date text that DateTime.Parse cannot read throws and stops loading.
			LastDailyBonusRewardDate = DateTime.Parse(json.ToString(LAST_DAILY_BONUS_REWARD_DATE));
			CurrentDailyBonusDay = json.ToInt(CURRENT_DAILY_BONUS_DAY);
			IsAdditionalMovesAvailable = json.ToBoolean(IS_ADDITIONAL_MOVES_AVAILABLE_KEY);
		}

		public JsonObject.JSON ToJsonObject()
		{
			return new JsonObject.JSON
			{
				fields =
				{
					{ IS_TRANSFERRED_FROM_USER_DATA_HOLDER_KEY, IsTransferredFromUserDataHolder },
					{ LAST_DAILY_BONUS_REWARD_DATE, LastDailyBonusRewardDate },
					{ CURRENT_DAILY_BONUS_DAY, CurrentDailyBonusDay },
					{ IS_ADDITIONAL_MOVES_AVAILABLE_KEY, IsAdditionalMovesAvailable }
				}
			};
		}
	}
}
