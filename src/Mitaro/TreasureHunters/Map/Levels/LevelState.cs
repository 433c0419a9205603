/*
 * Level states in order: Available 0, Current 1, Unavailable 2.
 */
namespace Mitaro.TreasureHunters.Map.Levels {
	public enum LevelState {
		Available,
		Current,
		Unavailable,
	}
}
