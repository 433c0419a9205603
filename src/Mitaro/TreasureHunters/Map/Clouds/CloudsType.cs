/*
 * Cloud positions: Top is 0 and Bottom is 1.
 */
namespace Mitaro.TreasureHunters.Map.Clouds {
	public enum CloudsType {
		Top, Bottom
	}
}
