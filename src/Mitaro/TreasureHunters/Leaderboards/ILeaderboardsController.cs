/*
 * Opens the leaderboards and submits long scores to a chosen leaderboard, as plain or best scores.
 */
namespace Leaderboards {
	public interface ILeaderboardsController {
		void ShowLeaderboards ();
		void ReportScore(long score, GPGLeaderboardType leaderboardType);
		void ReportBestScore(long score, GPGLeaderboardType leaderboardType);
	}
}
