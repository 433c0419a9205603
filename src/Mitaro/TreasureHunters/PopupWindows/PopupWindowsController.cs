/*
 * Decides which promotional or social popup to show and when. TryOpenPopupWindow rejects
 * AfterLevel, then picks the next available window after the last one shown by walking the view's
 * ordered OffersWindows list. It then checks level progress and per-place limits before opening
 * the matching window. AppStart and Unpause allow one popup per session through an in-memory flag,
 * while LevelClick needs three IncreaseGamesCount calls since the last level-click popup. The last
 * shown window and the two social timestamps persist through PopupWindowsDataHolder, which
 * Initialize creates and fills once from the older ActionsData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.InviteFriends;
using Mitaro.TreasureHunters.Windows.LivesGift;
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.PopupWindows
{
    public class PopupWindowsController : IInitializable, IPopupWindowsController
    {
        /// <summary>
        /// LevelClick popups need this many IncreaseGamesCount calls, and the counter resets to
        /// zero after one opens.
        /// </summary>
        private const int GAMES_COUNT_BETWEEN_POPUP_WINDOWS_AFTER_LEVEL_CLICK = 3;

        private readonly PopupWindowsView _view;
        private readonly ISocialController _socialController;
        private readonly IWindowsController _windowsController;
        private readonly IRegularOffersController _regularOffersController;
        private readonly IBonusesController _bonusesController;
        private readonly ICoinsController _coinsController;
        private PopupWindowsDataHolder _dataHolder;
        /// <summary>
        /// Not persisted, so a new session allows one AppStart or Unpause popup again.
        /// </summary>
        private bool _isShowedAtStartOrUnpauseInThisSession;
        private int _gamesCount;

        public PopupWindowsController(PopupWindowsView view, ISocialController socialController, IWindowsController windowsController, IRegularOffersController regularOffersController,
                                         IBonusesController bonusesController, ICoinsController coinsController)
        {
            _view = view;
            _socialController = socialController;
            _windowsController = windowsController;
            _regularOffersController = regularOffersController;
            _bonusesController = bonusesController;
            _coinsController = coinsController;
        }

        /// <summary>
        /// Must run before the popup and timestamp methods, because they read _dataHolder.
        /// </summary>
        public void Initialize()
        {
            _dataHolder = new PopupWindowsDataHolder();

            if (!_dataHolder.Data.IsDataTransferredFromActions) {
                //Legacy: Need transfer data from the outdated ActionsData class
                var actionsData = PlayerPrefsSaver.ReadActionsData();
                _dataHolder.Data.InviteFriendsWindowLastDate = actionsData.InviteFriendsWindowLastDate;
                _dataHolder.Data.LivesGiftWindowLastDate = actionsData.LivesGiftWindowLastDate;
                _dataHolder.Data.LastOpenedPopupWindow = actionsData.LastOpenedOfferWindow;

                // The flag is saved together with the copied values, so the migration runs once
                // for the stored data.
                _dataHolder.Data.IsDataTransferredFromActions = true;
                _dataHolder.WriteData();
            }
        }

        /// <summary>
        /// AfterLevel never shows a popup and does not invoke the callback. If the rotation returns
        /// Unavailable, the private overload calls onClosedCallback only when its earlier gates
        /// pass.
        /// </summary>
        public bool TryOpenPopupWindow(PopupWindowShowPlace callReason, Action onClosedCallback = null)
        {
            if (callReason == PopupWindowShowPlace.AfterLevel) {
                return false;
            }

            var window = GetNextAvailableWindow(_dataHolder.Data.LastOpenedPopupWindow);

            return TryOpenPopupWindow(window, callReason, false, onClosedCallback);
        }

        /// <summary>
        /// Stamped with local time, to match the DateTime.Now comparisons in IsWindowAvailable.
        /// </summary>
        public void SetInviteFriendsWindowLastTime()
        {
            _dataHolder.Data.InviteFriendsWindowLastDate = DateTime.Now;
            _dataHolder.WriteData();
        }

        public void SetLivesGiftWindowLastTime()
        {
            _dataHolder.Data.LivesGiftWindowLastDate = DateTime.Now;
            _dataHolder.WriteData();
        }

        public void IncreaseGamesCount()
        {
            _gamesCount++;
        }

        /// <summary>
        /// False for counts 0, 1 and 2; true from 3 on.
        /// </summary>
        public bool IsLevelClickPopupWindowAvailable()
        {
            return _gamesCount >= GAMES_COUNT_BETWEEN_POPUP_WINDOWS_AFTER_LEVEL_CLICK;
        }

        /// <summary>
        /// The gates run in order: level progress, then the per-place limit, then window
        /// availability. The first two return false without invoking onClosedCallback. Only an
        /// unavailable window invokes it, or, when tryOpenNextIfUnavailable is set, retries through
        /// the public overload's rotation.
        /// </summary>
        private bool TryOpenPopupWindow(PopupWindowType popupWindowType, PopupWindowShowPlace callReason, bool tryOpenNextIfUnavailable, Action onClosedCallback = null)
        {
            if (!UserDataHolder.IsLevelPassed(0, 9, LevelType.Normal)) {
                return false;
            }

            switch (callReason){
                case PopupWindowShowPlace.AppStart:
                case PopupWindowShowPlace.Unpause:
                    if (_isShowedAtStartOrUnpauseInThisSession) {
                        return false;
                    }
                    
                    break;
                case PopupWindowShowPlace.LevelClick:
                    if (!IsLevelClickPopupWindowAvailable()) {
                        return false;
                    }
                    
                    break;
            }

            if (popupWindowType==PopupWindowType.Unavailable || popupWindowType == PopupWindowType.None || !IsWindowAvailable(popupWindowType)) {
                if (tryOpenNextIfUnavailable) {
                    return TryOpenPopupWindow(callReason, onClosedCallback);    
                }

                if (onClosedCallback != null) {
                    onClosedCallback();
                }

                return false;
            }

            // IsWindowAvailable is false for any type outside these five, so only they reach this
            // switch. The three offers share the RegularOffers window with different offer types.
            switch (popupWindowType) {
                case PopupWindowType.NoviceOffer:
                    _windowsController.OpenWindow(WindowType.RegularOffers, new RegularOffersWindowParams(RegularOfferType.Novice, onClosedCallback, callReason));
                    break;
                case PopupWindowType.AdventureOffer:
                    _windowsController.OpenWindow(WindowType.RegularOffers, new RegularOffersWindowParams(RegularOfferType.Adventure, onClosedCallback, callReason));
                    break;
                case PopupWindowType.Invite:
                    _windowsController.OpenWindow(WindowType.InviteFriends, new InviteFriendsWindowParams(onClosedCallback, InviteFriendsCallReason.Popup));
                    break;
                case PopupWindowType.LivesGift:
                    _windowsController.OpenWindow(WindowType.LivesGift, new LivesGiftWindowParams(onClosedCallback));
                    break;
                case PopupWindowType.FairytaleOffer:
                    _windowsController.OpenWindow(WindowType.RegularOffers, new RegularOffersWindowParams(RegularOfferType.Fairytale, onClosedCallback, callReason));
                    break;
            }

            // Saved at once, so the next request continues the rotation after this window.
            _dataHolder.Data.LastOpenedPopupWindow = popupWindowType;
            _dataHolder.WriteData();

            // Only a popup that actually opened uses up the session slot or resets the level-click
            // count.
            switch (callReason){
                case PopupWindowShowPlace.AppStart:
                case PopupWindowShowPlace.Unpause:
                    _isShowedAtStartOrUnpauseInThisSession = true;
                    break;
                case PopupWindowShowPlace.LevelClick:
                    _gamesCount = 0;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Walks _view.OffersWindows in a circle, starting just after lastWindow. With four entries
        /// and lastWindow at index 1, it checks indexes 2, 3, 0 and then 1, so the last window
        /// repeats only when nothing else qualifies. If lastWindow is not in the list, IndexOf
        /// gives -1, the scan starts at 0, visits each entry once and returns Unavailable when it
        /// wraps back.
        /// </summary>
        private PopupWindowType GetNextAvailableWindow(PopupWindowType lastWindow)
        {
            // None goes straight to NoviceOffer when it is available; otherwise the scan runs.
            if (lastWindow == PopupWindowType.None && IsWindowAvailable(PopupWindowType.NoviceOffer)) {
                return PopupWindowType.NoviceOffer;
            }

            var currentIndex = _view.OffersWindows.IndexOf(lastWindow);

            currentIndex = currentIndex == _view.OffersWindows.Count - 1 ? 0 : currentIndex + 1;

            var startIndex = currentIndex;

            while (true) {
                var window = _view.OffersWindows[startIndex];

                if (IsWindowAvailable(window)) {
                    return window;
                }

                // Reaching lastWindow ends the scan, after that window has had its own
                // availability check.
                if (window == lastWindow) {
                    return PopupWindowType.Unavailable;
                }

                if (startIndex == _view.OffersWindows.Count - 1) {
                    startIndex = -1;
                }

                startIndex++;

                if (startIndex == currentIndex) {
                    return PopupWindowType.Unavailable;
                }
            }
        }

        /// <summary>
        /// Social popups need a network connection, a logged-in user and a social network other
        /// than OK.
        /// </summary>
        private bool IsCanOpenSelectFriendsWindow()
        {
            return Application.internetReachability != NetworkReachability.NotReachable && _socialController.IsLogined() && _socialController.GetCurrentType()!=SocialNetworkType.OK;
        }

        /// <summary>
        /// Availability rules for each window; any type not listed, None and Unavailable included,
        /// is never available.
        /// </summary>
        private bool IsWindowAvailable(PopupWindowType window) {
            const int noviceOfferCoinsPackageMaxCount = 900;
            const int noviceOfferCoinsMaxCount = 400;

            switch (window) {
                case PopupWindowType.NoviceOffer:
                    // Hidden once the Novice or Adventure offer is bought or any purchase has been
                    // counted.
                    if (_regularOffersController.IsOfferPurchased(RegularOfferType.Adventure) ||
                        _regularOffersController.IsOfferPurchased(RegularOfferType.Novice) ||
                        UserDataHolder.GetTotalPurchasesCount() > 0) {
                        return false;
                    }

                    // The coin ceiling is 400 when the player holds any Single, Line or Mixer
                    // bonus, otherwise 900. Example: with 500 coins the offer shows only when no
                    // such bonus is held.
                    if (_bonusesController.GetBonusesCount(new List<BonusType> { BonusType.Single, BonusType.Line, BonusType.Mixer }) > 0) {
                        return _coinsController.GetCoinsCount() < noviceOfferCoinsMaxCount;
                    }

                    return _coinsController.GetCoinsCount() < noviceOfferCoinsPackageMaxCount;
                case PopupWindowType.AdventureOffer:
                    if (!UserDataHolder.IsLevelPassed(1, 10, LevelType.Normal)) {
                        return false;
                    }
                    
                    // Shown only after the Fairytale offer is bought while Adventure itself has
                    // not been.
                    if (_regularOffersController.IsOfferPurchased(RegularOfferType.Fairytale) && !_regularOffersController.IsOfferPurchased(RegularOfferType.Adventure)) {
                        return true;
                    }

                    return false;
                case PopupWindowType.Invite:
                    const int inviteFriendWindowDelayHours = 6;

                    // Also needs a non-empty invitable-friend list and at least 6 hours since the
                    // last stamp. A stamp at 09:00 blocks it until 15:00.
                    return (IsCanOpenSelectFriendsWindow()
                            && _socialController.IsInvFriendsReceived()
                            && _socialController.GetInvitableFriends().Count > 0 
                            && (DateTime.Now - _dataHolder.Data.InviteFriendsWindowLastDate).TotalHours >= inviteFriendWindowDelayHours);
                case PopupWindowType.LivesGift:
                    const int livesGiftWindowDelayDays = 1;

                    // Also needs app friends and at least 24 hours since the last stamp. TotalDays
                    // is compared, so 23.9 hours is still too soon.
                    return (IsCanOpenSelectFriendsWindow()
                            && _socialController.IsAppFriendsReceived()
                            && _socialController.GetAppFriends().Count > 0 
                            && (DateTime.Now - _dataHolder.Data.LivesGiftWindowLastDate).TotalDays >= livesGiftWindowDelayDays);
                case PopupWindowType.FairytaleOffer:
                    // Available after the Novice offer or any counted purchase, and no longer once
                    // it has been bought.
                    return !_regularOffersController.IsOfferPurchased(RegularOfferType.Fairytale) && (_regularOffersController.IsOfferPurchased(RegularOfferType.Novice) || UserDataHolder.GetTotalPurchasesCount() > 0);
                default:
                    return false;
            }
        }
    }
}
