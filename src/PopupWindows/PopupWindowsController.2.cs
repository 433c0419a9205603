/*
 * Chooses which popup window to show at app start, unpause, after a level or on a level click.
 * Season offers get the first chance. Otherwise the controller rotates through the view's window
 * list from the last opened window and opens the first one whose conditions hold. It saves that
 * choice and the friend-window dates in PopupWindowsDataHolder. A session flag allows one
 * start-or-unpause popup per session. A games counter, raised by IncreaseGamesCount and reset when
 * a level-click popup opens, keeps level-click popups at least three games apart.
 */
using System;
using UnityEngine;
using Windows;
using Zenject;

namespace PopupWindows {
    public class PopupWindowsController: IPopupWindowsController, IInitializable {
        private const int GAMES_COUNT_BETWEEN_POPUP_WINDOWS_AFTER_LEVEL_CLICK = 3;

        private readonly PopupWindowsView _view;
        private readonly ISocialController _socialController;
        private readonly IWindowsController _windowsController;

        private readonly IRegularOffersController _regularOffersController;
        private readonly ISeasonOffersController _seasonOffersController;

        private PopupWindowsDataHolder _dataHolder;

        /// <summary>
        /// Set once a start or unpause popup opens, and only a new controller instance clears it.
        /// </summary>
        private bool _isShowedAtStartOrUnpauseInThisSession;
        private int _gamesCount;

        public PopupWindowsController(PopupWindowsView view, ISocialController socialController,
                                      IWindowsController windowsController,
                                      IRegularOffersController regularOffersController,
                                      ISeasonOffersController seasonOffersController) {
            _view = view;
            _socialController = socialController;
            _windowsController = windowsController;

            _regularOffersController = regularOffersController;
            _seasonOffersController = seasonOffersController;
        }

        public void Initialize() {
            _dataHolder = new PopupWindowsDataHolder();
            // One-time copy of the saved dates and last window from ActionsData. The flag is saved
            // with them, so the copy never repeats.
            if (!_dataHolder.Data.IsDataTransferredFromActions) {
                ActionsData actions = PlayerPrefsSaver.ReadActionsData();
                _dataHolder.Data.InviteFriendsWindowLastDate = actions.InviteFriendsWindowLastDate;
                _dataHolder.Data.LivesGiftWindowLastDate = actions.LivesGiftWindowLastDate;
                _dataHolder.Data.LastOpenedPopupWindow = actions.LastOpenedOfferWindow;
                _dataHolder.Data.IsDataTransferredFromActions = true;
                _dataHolder.WriteData();
            }
            
        }

        public bool TryOpenPopupWindow(PopupWindowCallReason callReason, Action onClosedCallback = null) {
            switch (callReason) {
                case PopupWindowCallReason.AppStart:
                case PopupWindowCallReason.Unpause:
                    // Start and unpause try a season offer first and fall back to the regular
                    // rotation.
                    if (_seasonOffersController.TryOpenSeasonOfferWindow(callReason)) {
                        return true;
                    }
                    break;
                case PopupWindowCallReason.AfterLevel:
                    // After a level only a season offer can open, and only while a level-click
                    // popup is not yet due (fewer than three games since the last one). The
                    // rotation is never used here.
                    if (!IsLevelClickPopupWindowAvailable()) {
                        if (_seasonOffersController.TryOpenSeasonOfferWindow(callReason)) {
                            return true;
                        }
                    }
                    return false;
                case PopupWindowCallReason.LevelClick:
                    // Level clicks go straight to the rotation, and the games-count check happens
                    // in the private overload.
                    break;
                default:
                    break;
            }

            PopupWindowType window = GetNextAvailableWindow(_dataHolder.Data.LastOpenedPopupWindow);
            // Passing false means an unavailable choice is not retried.
            return TryOpenPopupWindow(window, callReason, false, onClosedCallback);
        }

        public void SetInviteFriendsWindowLastTime() {
            _dataHolder.Data.InviteFriendsWindowLastDate = DateTime.Now;
            _dataHolder.WriteData();
        }

        public void SetLivesGiftWindowLastTime() {
            _dataHolder.Data.LivesGiftWindowLastDate = DateTime.Now;
            _dataHolder.WriteData();
        }


        public void IncreaseGamesCount() {
            _gamesCount++;
        }

        public bool IsLevelClickPopupWindowAvailable() {
            return _gamesCount >= GAMES_COUNT_BETWEEN_POPUP_WINDOWS_AFTER_LEVEL_CLICK;
        }

        private bool TryOpenPopupWindow(PopupWindowType popupWindowType, PopupWindowCallReason callReason, bool tryOpenNextIfUnavailable, Action onClosedCallback = null) {
            // No popup opens until this level is passed. This check and the session and games
            // checks return false without calling onClosedCallback.
            if (!UserDataHolder.IsLevelPassed(0, 9, LevelType.Normal)) {
                return false;
            }
            switch (callReason) {
                case PopupWindowCallReason.AppStart:
                case PopupWindowCallReason.Unpause:
                    if (_isShowedAtStartOrUnpauseInThisSession) {
                        return false;
                    }
                    break;
                case PopupWindowCallReason.AfterLevel:
                    break;
                case PopupWindowCallReason.LevelClick:
                    if (!IsLevelClickPopupWindowAvailable()) {
                        return false;
                    }
                    break;
            }
            switch (popupWindowType) {
                case PopupWindowType.None:
                case PopupWindowType.Unavailable:
                default:
                    // Every case reaches this check, so any type must pass IsWindowAvailable, and
                    // None or Unavailable always fail it.
                    if (IsWindowAvailable(popupWindowType)) {
                        break;
                    }
                    if (tryOpenNextIfUnavailable) {
                        return TryOpenPopupWindow(callReason, onClosedCallback);
                    }
                    // When the chosen window cannot open, the callback runs at once so the
                    // caller's flow still continues.
                    if (onClosedCallback != null) {
                        onClosedCallback.Invoke();
                    }
                    return false;
            }
            switch (popupWindowType) {
                case PopupWindowType.Invite:
                    _windowsController.OpenWindow(WindowType.InviteFriends,
                                                  new InviteFriendsWindowParams(onClosedCallback,
                                                                                InviteFriendsCallReason.Popup));
                    break;
                case PopupWindowType.LivesGift:
                    _windowsController.OpenWindow(WindowType.LivesGift, new LivesGiftWindowParams(onClosedCallback));
                    break;
                case PopupWindowType.NoviceOffer:
                    _windowsController.OpenWindow(WindowType.RegularOffers,
                                                  new RegularOffersWindowParams(RegularOfferType.Novice, onClosedCallback,
                                                                        callReason));
                    break;
                case PopupWindowType.AdventureOffer:
                    _windowsController.OpenWindow(WindowType.RegularOffers,
                                                  new RegularOffersWindowParams(RegularOfferType.Adventure, onClosedCallback,
                                                                        callReason));
                    break;
                case PopupWindowType.FairytaleOffer:
                    _windowsController.OpenWindow(WindowType.RegularOffers,
                                                  new RegularOffersWindowParams(RegularOfferType.Fairytale, onClosedCallback,
                                                                        callReason));
                    break;
            }
            // Saved so the next rotation starts after this window.
            _dataHolder.Data.LastOpenedPopupWindow = popupWindowType;
            _dataHolder.WriteData();

            switch (callReason) {
                case PopupWindowCallReason.AppStart:
                case PopupWindowCallReason.Unpause:
                    _isShowedAtStartOrUnpauseInThisSession = true;
                    break;
                case PopupWindowCallReason.AfterLevel:
                    break;
                case PopupWindowCallReason.LevelClick:
                    // Restarts the three-game gap for level-click popups.
                    _gamesCount = 0;
                    break;
            }
            return true;
        }

        private PopupWindowType GetNextAvailableWindow(PopupWindowType lastWindow) {
            // Unavailable maps to NoviceOffer without a check here, and the private overload
            // checks availability afterwards.
            if (lastWindow == PopupWindowType.Unavailable) {
                return PopupWindowType.NoviceOffer;
            }
            // IndexOf gives -1 for a type not in the list, such as None, so the scan then starts
            // at index 0 and covers the whole list.
            int currentIndex = _view.OffersWindows.IndexOf(lastWindow);
            currentIndex = currentIndex == _view.OffersWindows.Count - 1 ? 0 : currentIndex + 1;
            int firstIndex = currentIndex;
            // Walks the list once, wrapping, starting after lastWindow. With lastWindow
            // FairytaleOffer at index 2 it tries Invite, AdventureOffer, NoviceOffer, LivesGift
            // and then FairytaleOffer, and returns Unavailable if none is available.
            do {
                PopupWindowType type = _view.OffersWindows[currentIndex];
                if (IsWindowAvailable(type)) {
                    return type;
                }
                if (type == lastWindow) {
                    return PopupWindowType.Unavailable;
                }
                if (currentIndex == _view.OffersWindows.Count - 1) {
                    currentIndex = -1;
                }
                currentIndex++;
            }
            while (firstIndex != currentIndex);
            return PopupWindowType.Unavailable;
        }

        private bool IsCanOpenSelectFriendsWindow() {
            // Friend windows need a network connection, a logged-in social account and a network
            // type other than OK.
            return Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined()
                   && _socialController.GetCurrentType() != SocialNetworkType.OK;
        }

        private bool IsWindowAvailable(PopupWindowType window) {
            switch (window) {
                case PopupWindowType.NoviceOffer:
                    // Novice goes only to players who never bought anything and lack coins: under
                    // 400 if they have any bonuses, under 900 if not.
                    if (_regularOffersController.IsOfferPurchased(RegularOfferType.Adventure)
                        || _regularOffersController.IsOfferPurchased(RegularOfferType.Novice)
                        || UserDataHolder.GetTotalPurchasesCount() > 0) {
                        return false;
                    }
                    if (UserDataHolder.GetAllBonusesCount() > 0) {
                        return UserDataHolder.GetCoins() < 400;
                    }
                    else {
                        return UserDataHolder.GetCoins() < 900;
                    }
                case PopupWindowType.AdventureOffer:
                    if (!UserDataHolder.IsLevelPassed(1, 10, LevelType.Normal)) {
                        return false;
                    }
                    // Adventure follows Fairytale: it needs Fairytale bought, Adventure not
                    // bought, and the level checked above passed.
                    return _regularOffersController.IsOfferPurchased(RegularOfferType.Fairytale) &&
                           !_regularOffersController.IsOfferPurchased(RegularOfferType.Adventure);
                case PopupWindowType.Invite:
                    // Invite waits 6 hours after the date set by SetInviteFriendsWindowLastTime,
                    // and LivesGift waits 1 day after SetLivesGiftWindowLastTime.
                    return IsCanOpenSelectFriendsWindow() && _socialController.IsInvFriendsReceived()
                           && _socialController.GetInvitableFriends().Count > 0
                           && (DateTime.Now - _dataHolder.Data.InviteFriendsWindowLastDate).TotalHours >= 6.0;
                case PopupWindowType.LivesGift:
                    return IsCanOpenSelectFriendsWindow() && _socialController.IsAppFriendsReceived()
                           && _socialController.GetAppFriends().Count > 0
                           && (DateTime.Now - _dataHolder.Data.LivesGiftWindowLastDate).TotalDays >= 1.0;
                case PopupWindowType.FairytaleOffer:
                    // Fairytale needs to be unbought and needs an earlier purchase, either the
                    // Novice offer or any other purchase.
                    return !_regularOffersController.IsOfferPurchased(RegularOfferType.Fairytale)
                           && (_regularOffersController.IsOfferPurchased(RegularOfferType.Novice)
                               || UserDataHolder.GetTotalPurchasesCount() > 0);
                default:
                    return false;
            }
        }
    }
}
