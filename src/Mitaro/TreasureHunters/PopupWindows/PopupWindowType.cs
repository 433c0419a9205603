/*
 * Popup kinds, with None as 0 and Unavailable last as 6.
 */
namespace Mitaro.TreasureHunters.PopupWindows {
	public enum PopupWindowType {
		None,
		Invite,
		LivesGift,
		NoviceOffer,
		AdventureOffer,
		FairytaleOffer,
		Unavailable
	}
}
