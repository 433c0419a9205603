/*
 * Four shop products, numbered 0 to 3 in order.
 */
namespace Mitaro.TreasureHunters.Metaworld {
	public enum MetaworldShopType {
		Product1,
		Product2,
		Product3,
		Product4
	}
}
