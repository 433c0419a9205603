/*
 * Clear-field kinds, numbered 0 to 4 from Bombs to Dragon.
 */
namespace Mitaro.TreasureHunters.Windows.ClearField {
	public enum ClearFieldType {
		Bombs,
		Cats,
		Owls,
		Sands,
		Dragon
	}
}
