/*
 * Leaderboard keys: TopScores is 0, and Level1 to Level6 are 1 to 6.
 */
namespace Leaderboards {
	public enum GPGLeaderboardType {
		TopScores,
		Level1,
		Level2, 
		Level3, 
		Level4, 
		Level5, 
		Level6
	}
}
