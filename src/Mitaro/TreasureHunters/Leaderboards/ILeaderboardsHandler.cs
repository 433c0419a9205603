/*
 * Takes an EndBattleResult through its single level-won method.
 */
namespace Leaderboards {
	public interface ILeaderboardsHandler {
		void UserWonLevel (EndBattleResult result);
	}
}
