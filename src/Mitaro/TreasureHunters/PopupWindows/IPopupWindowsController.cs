/*
 * Tries to open a popup for a show place, with an optional close callback and a bool result. It
 * also records timestamps and a game count.
 */
using System;
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.PopupWindows
{
	public interface IPopupWindowsController {
		bool TryOpenPopupWindow (PopupWindowShowPlace callReason, Action onClosedCallback = null);
		void SetInviteFriendsWindowLastTime ();
		void SetLivesGiftWindowLastTime ();
		void IncreaseGamesCount ();
		bool IsLevelClickPopupWindowAvailable ();
	}
}
