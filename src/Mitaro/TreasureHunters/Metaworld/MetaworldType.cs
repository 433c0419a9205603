/*
 * Metaworld variants: V1 is 0 and V2 is 1.
 */
namespace Mitaro.TreasureHunters.Metaworld {
	public enum MetaworldType {
		V1,
		V2
	}
}
