/*
 * Carries the season whose levels LevelsController.InitializeLevels sets up.
 */
namespace Mitaro.TreasureHunters.Map.Levels
{
	public class LevelsParams : BaseLevelsParams
	{
		public LevelsParams(int season)
		{
			Season = season;
		}

		public int Season { get; private set; }
	}
}
