/*
 * Two source modes: level windows is 0 and champion window is 1.
 */
namespace Mitaro.TreasureHunters.Windows {
	public enum TopPersonMode {
		FromLevelStartAndWinWindows,
		FromChampionWindow
	}
}
