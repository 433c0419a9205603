/*
 * Passes the end-of-battle result to the win windows, which read its first-win flag and level.
 */
using Mitaro.TreasureHunters.Windows.BaseWindowTypes;

namespace Mitaro.TreasureHunters.Windows.LevelWin
{
	public class LevelWinWindowParams : BaseWindowParams
	{
		public EndBattleResult Result;

		public LevelWinWindowParams(EndBattleResult result)
		{
			Result = result;
		}
	}
}
