/*
 * Start rules: Now 0, SpecificDate 1, SpecificTimeAfterLastStart 2.
 */
namespace Mitaro.TreasureHunters.TemporalOffers {
	public enum AutomaticStartType { Now, SpecificDate, SpecificTimeAfterLastStart }
}
