/*
 * Decides which promotional or social popup to show at app start, unpause or level click, and
 * opens it through the windows controller. The public TryOpenPopupWindow picks a candidate with
 * GetNextAvailableWindow, which walks the view's OffersWindows list as a ring starting after the
 * last window shown. The private overload then applies the gates for the call reason, opens the
 * window and records it. IsWindowAvailable holds the per-window conditions, built from purchases,
 * bonuses, coins, social state and last-shown dates. The last window and the dates persist through
 * the data holder created in Initialize, which must run before any other call; the session flag
 * and the games counter live only in memory.
 */
using System;
using System.Collections.Generic;
using RegularOffers;
using UnityEngine;
using Windows;
using Zenject;

namespace PopupWindows
{
	public class PopupWindowsController : IInitializable, IPopupWindowsController
	{
		/// <summary>
		/// Number of IncreaseGamesCount calls needed before a level-click popup may open; with 3,
		/// the third counted game makes IsLevelClickPopupWindowAvailable true.
		/// </summary>
		private const int GAMES_COUNT_BETWEEN_POPUP_WINDOWS_AFTER_LEVEL_CLICK = 3;

		private readonly PopupWindowsView _view;
		private readonly Social.ISocialController _socialController;
		private readonly Windows.IWindowsController _windowsController;
		private readonly RegularOffers.IRegularOffersController _regularOffersController;
		private readonly Bonuses.IBonusesController _bonusesController;
		private readonly Currency.ICoinsController _coinsController;

		/// <summary>
		/// Created in Initialize rather than in the constructor, so every method that reads it
		/// depends on Initialize having run first.
		/// </summary>
		private PopupWindowsDataHolder _dataHolder;

		/// <summary>
		/// Kept in memory only: once a popup opens at AppStart or Unpause, both places are refused
		/// until this controller instance is created again.
		/// </summary>
		private bool _isShowedAtStartOrUnpauseInThisSession;
		/// <summary>
		/// Games since the last level-click popup. It is not persisted, so it starts at 0 whenever
		/// the controller is created, and it is reset only when a LevelClick popup actually opens.
		/// </summary>
		private int _gamesCount;

		public PopupWindowsController(
			PopupWindowsView view,
			Social.ISocialController socialController,
			Windows.IWindowsController windowsController,
			RegularOffers.IRegularOffersController regularOffersController,
			Bonuses.IBonusesController bonusesController,
			Currency.ICoinsController coinsController)
		{
			_view = view;
			_socialController = socialController;
			_windowsController = windowsController;
			_regularOffersController = regularOffersController;
			_bonusesController = bonusesController;
			_coinsController = coinsController;
		}

		public void Initialize()
		{
			_dataHolder = new PopupWindowsDataHolder();

			// One-time migration: while the flag is false, the dates and the last window are
			// copied from the older actions save; the flag is then set and written, so later runs
			// skip this.
			if (!_dataHolder.Data.IsDataTransferredFromActions)
			{
				var actionsData = PlayerPrefsSaver.ReadActionsData();
				_dataHolder.Data.InviteFriendsWindowLastDate = actionsData.InviteFriendsWindowLastDate;
				_dataHolder.Data.LivesGiftWindowLastDate = actionsData.LivesGiftWindowLastDate;
				_dataHolder.Data.LastOpenedPopupWindow = actionsData.LastOpenedOfferWindow;
				_dataHolder.Data.IsDataTransferredFromActions = true;
				_dataHolder.WriteData();
			}
		}

    /// <summary>
    /// AfterLevel is always refused here. Every other place picks the next window in the rotation
    /// and passes tryOpenNextIfUnavailable as false, so an unavailable pick is reported through the
    /// callback instead of being retried.
    /// </summary>
    public bool TryOpenPopupWindow(Windows.RegularOffers.PopupWindowShowPlace callReason, Action onClosedCallback=null)
		{
			if (callReason == Windows.RegularOffers.PopupWindowShowPlace.AfterLevel)
				return false;

			var window = GetNextAvailableWindow(_dataHolder.Data.LastOpenedPopupWindow);
			return TryOpenPopupWindow(window, callReason,false,onClosedCallback);
		}

		/// <summary>
		/// Stamps now as the last invite-friends showing and persists it; IsWindowAvailable then
		/// holds Invite back for 6 hours from this time.
		/// </summary>
		public void SetInviteFriendsWindowLastTime()
		{
			_dataHolder.Data.InviteFriendsWindowLastDate = DateTime.Now;
			_dataHolder.WriteData();
		}

		/// <summary>
		/// Stamps now as the last lives-gift showing and persists it; IsWindowAvailable then holds
		/// LivesGift back for one day from this time.
		/// </summary>
		public void SetLivesGiftWindowLastTime()
		{
			_dataHolder.Data.LivesGiftWindowLastDate = DateTime.Now;
			_dataHolder.WriteData();
		}

		public void IncreaseGamesCount()
		{
			_gamesCount++;
		}

		public bool IsLevelClickPopupWindowAvailable()
		{
			return _gamesCount >= GAMES_COUNT_BETWEEN_POPUP_WINDOWS_AFTER_LEVEL_CLICK;
		}

		/// <summary>
		/// Gates, opens and records one window, and returns true only when a window was opened.
		/// Gate failures before the availability check return false without invoking
		/// onClosedCallback, while an unavailable window does invoke it when no retry is asked for.
		/// </summary>
		private bool TryOpenPopupWindow(PopupWindowType popupWindowType, Windows.RegularOffers.PopupWindowShowPlace callReason, bool tryOpenNextIfUnavailable, Action onClosedCallback = null)
		{
			// No popup of any kind opens until UserDataHolder.IsLevelPassed(0, 9,
			// LevelType.Normal) is true.
			if (!UserDataHolder.IsLevelPassed(0, 9, LevelType.Normal))
				return false;

			// AppStart and Unpause share one per-session limit, and LevelClick needs enough
			// counted games; any other place has no gate here.
			switch (callReason)
			{
				case Windows.RegularOffers.PopupWindowShowPlace.AppStart:
					
					if (_isShowedAtStartOrUnpauseInThisSession)
						return false;

					break;
				case Windows.RegularOffers.PopupWindowShowPlace.Unpause:

					if (_isShowedAtStartOrUnpauseInThisSession)
						return false;

					break;
				case Windows.RegularOffers.PopupWindowShowPlace.LevelClick:

					if (!IsLevelClickPopupWindowAvailable())
						return false;

					break;
			}

			// запускаем следующее по очереди окно если подошло по очереди, но недоступно
			if (popupWindowType == PopupWindowType.None || popupWindowType == PopupWindowType.Unavailable || !IsWindowAvailable(popupWindowType))
			{
				// Retrying goes back through the public overload, which picks a fresh window from
				// the rotation using the saved last window.
				if (tryOpenNextIfUnavailable)
				{
					return TryOpenPopupWindow(callReason, onClosedCallback);
				}
				else
				{
					// The callback runs even though nothing opened, so code that waits for the
					// window to close still continues.
					onClosedCallback?.Invoke();
					return false;
				}
			}

			// Three of the five types open the same RegularOffers window and are told apart by the
			// RegularOfferType in the params; the call reason is passed on to those offer windows
			// only.
			switch (popupWindowType)
			{
				case PopupWindowType.NoviceOffer:
					_windowsController.OpenWindow(WindowType.RegularOffers,
						new Windows.RegularOffers.RegularOffersWindowParams(RegularOfferType.Novice, onClosedCallback,callReason));
					break;
				case PopupWindowType.AdventureOffer:
					_windowsController.OpenWindow(WindowType.RegularOffers,
						new Windows.RegularOffers.RegularOffersWindowParams(RegularOfferType.Adventure, onClosedCallback,callReason));
					break;
				case PopupWindowType.Invite:
					_windowsController.OpenWindow(WindowType.InviteFriends,
						new Windows.InviteFriends.InviteFriendsWindowParams(onClosedCallback,Windows.InviteFriends.InviteFriendsCallReason.Popup));
					break;
				case PopupWindowType.LivesGift:
					_windowsController.OpenWindow(WindowType.LivesGift,
						new Windows.LivesGift.LivesGiftWindowParams(onClosedCallback));
					break;
				case PopupWindowType.FairytaleOffer:
					_windowsController.OpenWindow(WindowType.RegularOffers,
						new Windows.RegularOffers.RegularOffersWindowParams(RegularOfferType.Fairytale,onClosedCallback,callReason));
					break;
			}

			// Saving the shown type makes the next GetNextAvailableWindow search start just after
			// it, and this holds across restarts.
			_dataHolder.Data.LastOpenedPopupWindow = popupWindowType;
			_dataHolder.WriteData();
			// Uses up the gate that allowed this opening: it sets the session flag, or restarts
			// the games count so that three more games are needed.
			switch (callReason)
			{
				case Windows.RegularOffers.PopupWindowShowPlace.AppStart:
				case Windows.RegularOffers.PopupWindowShowPlace.Unpause:
					_isShowedAtStartOrUnpauseInThisSession = true;
					break;
				case Windows.RegularOffers.PopupWindowShowPlace.LevelClick:
					_gamesCount = 0;
					break;
			}

			return true;
		}

		/// <summary>
		/// Returns the first available window after lastWindow, wrapping around the list. Example
		/// with five windows and last at index 4: search starts at 0. If it comes back round to
		/// lastWindow, or to where it started, with nothing available, the result is Unavailable.
		/// </summary>
		private PopupWindowType GetNextAvailableWindow(PopupWindowType lastWindow)
		{
			// With no history the novice offer is tried first when it is available; otherwise the
			// scan runs from the start of the list.
			if (lastWindow == PopupWindowType.None && IsWindowAvailable(PopupWindowType.NoviceOffer))
				return PopupWindowType.NoviceOffer;

			// IndexOf returns -1 for a type not in the list, such as None or Unavailable; the next
			// line turns -1 into 0, so the search begins at the first entry.
			var lastWindowIndex = _view.OffersWindows.IndexOf(lastWindow);
			// Example with the five-entry list and lastWindow LivesGift at index 1: the search
			// starts at index 2, FairytaleOffer.
			lastWindowIndex = lastWindowIndex == _view.OffersWindows.Count - 1 ? 0 : lastWindowIndex + 1;
			var currentItemIndex = lastWindowIndex;

			while (true)
			{
				var window = _view.OffersWindows[currentItemIndex];
				if (IsWindowAvailable(window))
				{
					return window;
				}
				else
				{
					// Reached only after every other entry has failed. Because the availability
					// check runs first, lastWindow itself is still returned when it is the only
					// available one.
					if (window == lastWindow)
						return PopupWindowType.Unavailable;

					if (currentItemIndex == _view.OffersWindows.Count - 1)
					{
						currentItemIndex = -1;
					}

					currentItemIndex++;

					// Ends the loop when lastWindow is not in the list, since the check above can
					// then never match.
					if (currentItemIndex == lastWindowIndex)
						return PopupWindowType.Unavailable;
				}
			}
		}

		/// <summary>
		/// Friend-based popups need a reachable network, a logged-in social controller and a
		/// network type other than SocialNetworkType.OK.
		/// </summary>
		private bool IsCanOpenSelectFriendsWindow()
		{
			return Application.internetReachability != NetworkReachability.NotReachable
				   && _socialController.IsLogined()
				   && _socialController.GetCurrentType() != Social.SocialNetworkType.OK;
		}

		/// <summary>
		/// Each case reads live state, so the result can change between calls; types without a
		/// case, including None and Unavailable, are never available.
		/// </summary>
		private bool IsWindowAvailable(PopupWindowType window)
		{
			switch (window)
			{
				case PopupWindowType.NoviceOffer:


					// The novice offer is excluded once the novice or adventure offer, or anything
					// at all, has been purchased.
					if (_regularOffersController.IsOfferPurchased(RegularOfferType.Adventure) || _regularOffersController.IsOfferPurchased(RegularOfferType.Novice) || UserDataHolder.GetTotalPurchasesCount() > 0)
						return false;


					// The coin limit depends on bonuses: with at least one Single, Line or Mixer
					// bonus the player needs fewer than 400 coins, otherwise fewer than 900. For
					// example, 500 coins qualifies only when no such bonus is held.
					if (_bonusesController.GetBonusesCount(new List<BonusType>() { BonusType.Single, BonusType.Line, BonusType.Mixer }) > 0)
						return _coinsController.GetCoinsCount() < 400;
					else
						return _coinsController.GetCoinsCount() < 900;

				case PopupWindowType.AdventureOffer:
					// The adventure offer needs IsLevelPassed(1, 10, Normal), a purchased
					// fairytale offer and no adventure purchase yet.
					if (!UserDataHolder.IsLevelPassed(1, 10, LevelType.Normal))
						return false;

					return _regularOffersController.IsOfferPurchased(RegularOfferType.Fairytale) &&
						!_regularOffersController.IsOfferPurchased(RegularOfferType.Adventure);

				case PopupWindowType.Invite:
					// Invite needs the invitable friends list to be loaded and non-empty, and at
					// least 6 hours since the stored last date; a showing 5.5 hours ago gives
					// false.
					return IsCanOpenSelectFriendsWindow()
						   && _socialController.IsInvFriendsReceived()
						   && _socialController.GetInvitableFriends().Count > 0
						   && (DateTime.Now - _dataHolder.Data.InviteFriendsWindowLastDate).TotalHours >= 6f;
				case PopupWindowType.LivesGift:
					// LivesGift needs the app friends list to be loaded and non-empty, and at
					// least 24 hours since its stored last date.
					return IsCanOpenSelectFriendsWindow()
						   && _socialController.IsAppFriendsReceived()
						   && _socialController.GetAppFriends().Count > 0
						   && (DateTime.Now - _dataHolder.Data.LivesGiftWindowLastDate).TotalDays >= 1f;
				case PopupWindowType.FairytaleOffer:
					// Fairytale follows the novice offer: it needs the novice purchase or any
					// purchase, and it is dropped once the fairytale offer is bought.
					return !_regularOffersController.IsOfferPurchased(RegularOfferType.Fairytale) &&
						(_regularOffersController.IsOfferPurchased(RegularOfferType.Novice) || UserDataHolder.GetTotalPurchasesCount() > 0);
			}

			return false;
		}
	}
}
