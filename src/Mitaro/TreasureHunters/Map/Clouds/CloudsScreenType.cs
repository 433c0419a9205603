/*
 * Two cloud screen kinds: NeedToCompleteSeason is 0 and NewVersionSoon is 1.
 */
namespace Mitaro.TreasureHunters.Map.Clouds {
	public enum CloudsScreenType {
		NeedToCompleteSeason,
		NewVersionSoon
	}
}
