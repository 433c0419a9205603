/*
 * Daily bonus state: check availability, read the reward for today or any day, advance and save
 * the day, and manage additional moves.
 */
using DailyBonus;
public interface IDailyBonusController
{
	bool IsDailyBonusAvailable();

	DailyBonusRewardData GetRewardForCurrentDay();

	int GetCurrentDay();

	void IncreaseAndWriteDayAndDate();

	DailyBonusRewardData GetRewardForDay(int day);

	bool IsAdditionalMovesAvailable();

	void ResetAdditionalMoves();

	void UpdateSavedData();
}
