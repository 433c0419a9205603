/*
 * Adds the season to the base level parameters, as BaseLevelWithSeasonController requires.
 */
namespace Mitaro.TreasureHunters.Map.Levels
{
	public class LevelParams : BaseLevelParams
	{
		public LevelParams(int season, int level, LevelState levelState, System.Action<int> clickCallback,
			System.Action downCallback)
			: base(level, levelState, clickCallback, downCallback)
		{
			Season = season;
		}
		public int Season { get; private set; }
	}
}
