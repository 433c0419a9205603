/*
 * Person kinds: Player 0, Friend 1, Dummy 2.
 */
namespace Mitaro.TreasureHunters.Windows {
	public enum TopPersonType {
		Player, Friend, Dummy
	}
}
