/*
 * Runs the queue of popups shown on the map. Nothing opens while another window is open, and the
 * metaworld tutorial replaces the whole queue when it can show. Otherwise each step either opens a
 * window with the next step as its close callback or runs the next step at once: temporal offers,
 * the application update window, the daily bonus, an after-level AceInTheHole offer or the
 * popup-windows controller, then the new-season window. Initialize and Dispose subscribe and
 * unsubscribe the ShowPopupWindowsAfterUnpause handler.
 */
using System;
using ApplicationUpdate;
using DailyBonus;
using Map.Metaworld;
using PopupWindows;
using RegularOffers;
using RegularOffers.AceInTheHole;
using TemporalOffers;
using Windows;
using Windows.ApplicationUpdate;
using Windows.DailyBonus;
using Windows.NewSeason;
using Windows.RegularOffers;
using Zenject;

namespace Map.PopupWindows {
    public class PopupWindowsStarter : IInitializable, IDisposable {
        readonly IWindowsController _windowsController;
        readonly MetaworldTutorialController _metaworldTutorialController;
        readonly NewSeasonWindowDataController _newSeasonWindowDataController;
        readonly IRegularOffersController _regularOffersController;
        readonly IPopupWindowsController _popupWindowsController;
        readonly IDailyBonusController _dailyBonusController;
        readonly IApplicationUpdateController _applicationUpdateController;
        readonly ITemporalOffersController _temporalOffersController;

        #region Mono

        public PopupWindowsStarter(IWindowsController windowsController, MetaworldTutorialController metaworldTutorialController,
            NewSeasonWindowDataController newSeasonWindowDataController, IRegularOffersController regularOffersController,
            IPopupWindowsController popupWindowsController, IDailyBonusController dailyBonusController, IApplicationUpdateController applicationUpdateController,
            ITemporalOffersController temporalOffersController) {
            _windowsController = windowsController;
            _metaworldTutorialController = metaworldTutorialController;
            _newSeasonWindowDataController = newSeasonWindowDataController;
            _regularOffersController = regularOffersController;
            _popupWindowsController = popupWindowsController;
            _dailyBonusController = dailyBonusController;
            _applicationUpdateController = applicationUpdateController;
            _temporalOffersController = temporalOffersController;
        }

        public void Initialize() {
            EventSubscriptions.Add<EventHandlers.ShowPopupWindowsAfterUnpause>();
        }

        public void Dispose() {
            EventSubscriptions.Remove<EventHandlers.ShowPopupWindowsAfterUnpause>();
        }

        #endregion

        public void TryToShowPopupWindows(PopupWindowShowPlace callReason) {
            // Leaving while any window is open keeps this call from stacking popups over it.
            if (_windowsController.IsAnyWindowOpened()) return;
            if (_metaworldTutorialController.CanShowTutorial()) {
                _metaworldTutorialController.ShowTutorial();
            } else {
                // The lambdas are declared innermost first but run outermost first, and each name
                // describes the step before it: this one runs after the temporal offers and
                // decides on the update window.
                System.Action onWindowClosedCallback = () => {
                    System.Action onDailyBonusWindowClosed = () => {
                        System.Action onRegularOffersWindowClosed = () => {
                            System.Action onPopupWindowsClosedCallback = () => {
                                // Opens only when SeasonNumber + 1 is below 51: SeasonNumber 49
                                // gives 50 and opens, 50 gives 51 and does not.
                                if (_newSeasonWindowDataController.NeedToShowNewSeasonWindow && 51 > _newSeasonWindowDataController.SeasonNumber + 1)
                                {
                                    _windowsController.OpenWindow(WindowType.NewSeason, null);
                                }
                            };
                            // AceInTheHole is offered only after a level; it takes the popup
                            // controller's place and hands on the same final callback, so the
                            // new-season check still runs.
                            if (callReason == PopupWindowShowPlace.AfterLevel && _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).IsOfferAvailable()) {
                                _windowsController.OpenWindow(WindowType.RegularOffers, new RegularOffersWindowParams(RegularOfferType.AceInTheHole, onPopupWindowsClosedCallback, PopupWindowShowPlace.AfterLevel));
                            } else {
                                _popupWindowsController.TryOpenPopupWindow(callReason, onPopupWindowsClosedCallback);
                            }
                        };
                        // Runs after the update step; with no daily bonus available the chain
                        // moves on immediately.
                        if (_dailyBonusController.IsDailyBonusAvailable())
                            _windowsController.OpenWindow(WindowType.DailyBonus, new DailyBonusWindowParams(onRegularOffersWindowClosed));
                        else
                            onRegularOffersWindowClosed();
                    };
                    if (_applicationUpdateController.IsUpdateAvailable && _applicationUpdateController.IsApplicationUpdateWindowAvailable) {
                        // The show time is written only when both checks pass, just before the
                        // window opens.
                        _applicationUpdateController.WriteLastShowTimeForUpdateWindow();
                        _windowsController.OpenWindow(WindowType.ApplicationUpdate, new ApplicationUpdateWindowParams(ApplicationUpdateCallReason.FromMapWindow, onDailyBonusWindowClosed));
                    }
                    else {
                        onDailyBonusWindowClosed();
                    }
                };
                // When TryShowOffers returns false the chain is started here directly; otherwise
                // running the callback is left to the offers.
                if (!_temporalOffersController.TryShowOffers(callReason, onWindowClosedCallback)) {
                    onWindowClosedCallback();
                }
            }
        }
    }
}
