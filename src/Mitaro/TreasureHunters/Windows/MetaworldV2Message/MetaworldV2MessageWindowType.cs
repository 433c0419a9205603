/*
 * One message kind, NotEnoughCrystals, which is 0 and the default.
 */
namespace Mitaro.TreasureHunters.Windows.MetaworldV2Message {
	public enum MetaworldV2MessageWindowType {
		NotEnoughCrystals
	}
}
