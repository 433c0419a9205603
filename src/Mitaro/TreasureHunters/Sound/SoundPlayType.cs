/*
 * Two play modes: Stackable is 0 and NonStackable is 1.
 */
namespace Mitaro.TreasureHunters.Sound {
	public enum SoundPlayType {
		Stackable,
		NonStackable
	}
}
