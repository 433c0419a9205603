/*
 * Entry modes: None 0, MoveToNextLevelAndStart 1, MoveToNextLevelButDontStart 2.
 */
namespace Mitaro.TreasureHunters.Metaworld {
	public enum MetaworldEntryMode {
		None,
		MoveToNextLevelAndStart,
		MoveToNextLevelButDontStart
	}
}
