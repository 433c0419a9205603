/*
 * Declares popup scheduling. A caller tries to open a popup for a show place and gets a bool back,
 * with an optional callback for when it closes. Other calls record invite, lives-gift and
 * game-count data.
 */
using System;
using Windows.RegularOffers;

namespace PopupWindows
{
	public interface IPopupWindowsController
	{
		bool        TryOpenPopupWindow             (PopupWindowShowPlace callReason, Action onClosedCallback = null);
		void        SetInviteFriendsWindowLastTime ();
		void        SetLivesGiftWindowLastTime     ();
		void        IncreaseGamesCount             ();
		bool        IsLevelClickPopupWindowAvailable();
	}

	public enum PopupWindowType
	{
		None,
		Invite,
		LivesGift,
		NoviceOffer,
		AdventureOffer,
		FairytaleOffer,
		Unavailable
	}
}
