namespace Leaderboards
{
	/// <summary>
	/// A won MetaworldV2 level reports its best score to its own board (Level1 to Level6) and the sum of the
	/// location's best scores to TopScores.
	/// </summary>
	public class LeaderboardsHandler : ILeaderboardsHandler
	{
		private readonly ILeaderboardsController _leaderboardsController;

		public LeaderboardsHandler(ILeaderboardsController leaderboardsController)
		{
			_leaderboardsController = leaderboardsController;
		}

		public void UserWonLevel(EndBattleResult result)
		{
			LevelEndData data = result.levelWinData;
			if (data.LevelType != LevelType.MetaworldV2)
			{
				return;
			}
			long total = 0;
			for (GPGLeaderboardType board = GPGLeaderboardType.Level1; board <= GPGLeaderboardType.Level6; board++)
			{
				total += UserDataHolder.GetScoreForLevel(0, board - GPGLeaderboardType.Level1, data.LevelType);
			}
			_leaderboardsController.ReportBestScore(UserDataHolder.GetScoreForLevel(0, data.Level, data.LevelType), GPGLeaderboardType.Level1 + data.Level);
			_leaderboardsController.ReportScore(total, GPGLeaderboardType.TopScores);
		}
	}
}
