/*
 * Message carrying the season and zero-based level index of a clicked map level.
 */
namespace Mitaro.TreasureHunters.Map.Levels.Events
{
	public class LevelClicked
	{
		public LevelClicked(int season, int level)
		{
			Season = season;
			Level = level;
		}

		public int Season { get; private set; }
		public int Level { get; private set; }
	}
}
