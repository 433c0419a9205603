/*
 * Carries the battle result that the win windows read when they open.
 */
namespace Windows.LevelWin {
	public class LevelWinWindowParams: BaseWindowParams {
		public EndBattleResult Result;

		public LevelWinWindowParams(EndBattleResult result) {
			this.Result = result;
		}
	}
}
