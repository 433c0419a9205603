/*
 * Lives display modes: Real is 0 and Fake is 1.
 */
namespace Mitaro.TreasureHunters.TopPanels.Lives {
	public enum LivesMode {
		Real, Fake
	}
}
