/*
 * Tries to open a popup for a call reason and returns a bool result; it also records last-shown
 * times and game counts.
 */
using System;

public interface IPopupWindowsController
{
	bool TryOpenPopupWindow(PopupWindowCallReason callReason, Action onClosedCallback = null);

	void SetInviteFriendsWindowLastTime();

	void SetLivesGiftWindowLastTime();

	void IncreaseGamesCount();

	bool IsLevelClickPopupWindowAvailable();
}
