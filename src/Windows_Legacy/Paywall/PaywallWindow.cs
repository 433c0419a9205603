/*
 * Paywall window between seasons. It offers the next season for 700 coins, for an ace-in-the-hole
 * map, or for free in season 0, or lets the player play the paywall level. Initialize hides all
 * four option groups, then shows one based on progress and owned maps. The button handlers either
 * close the window and move on (to the new-season window, a map season switch or a game start) or
 * open the bank or lives window when coins or lives are short. On close, the ace-in-the-hole offer
 * may be started and shown.
 */
namespace Windows_Legacy.Paywall {
    using Analytics_Legacy.Main;
    using Models;
    using global::RegularOffers;
    using global::RegularOffers.AceInTheHole;
    using global::Lives;
    using Map_Legacy;
    using Map_Legacy.MapMoving;
    using Currency;
    using Zenject;
    using Game_Legacy;
    using UnityEngine;
    using SocialNetworks;
    using Models.Roots.Players.Progress.Main;
    using Models.Roots.Players.Progress;
    using Models.Roots.Players.Payments;
    using Standard.Timer;

    public class PaywallWindow : BaseWindow {
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly IRegularOffersController _regularOffersController;
        [Inject] private readonly ILivesController _livesController;
        [Inject(Optional = true)] private readonly IMapController _mapController;
        [Inject(Optional = true)] private readonly IMapMover _mapMover;
        [Inject(Optional = true)] private readonly IMapModel _mapModel;
        [Inject] private readonly ICoinsController _coinsController;

        [SerializeField] private TextMeshController _price;
        [SerializeField] private GameObject _defaultGroup;
        [SerializeField] private GameObject _freeAvailableGroup;
        [SerializeField] private GameObject _freeUnavailableGroup;
        [SerializeField] private GameObject _aceInTheHoleGroup;
        [SerializeField] private GameObject _exitButton;

        private PaywallWindowParams _params;

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);

            // The params must be PaywallWindowParams; Season and CallReason are read from them
            // below.
            _params = @params as PaywallWindowParams;
            // All groups start hidden so exactly one branch below turns one on.
            _defaultGroup.SetActive(false);
            _freeAvailableGroup.SetActive(false);
            _freeUnavailableGroup.SetActive(false);
            _aceInTheHoleGroup.SetActive(false);

            var mainProgressPoint = Model.Root.Player.Progress.MainProgress.GetProgressPoint();
            // Past season 0, owning at least one map shows the map group; otherwise the 700-coin
            // price group shows.
            if (mainProgressPoint.SeasonNumber > 0) {
                if (Model.Root.Player.Resources.AceInTheHoleMaps.MapsCount > 0) {
                    _aceInTheHoleGroup.SetActive(true);
                }
                else {
                    _price.SetText(700.ToString());
                    _defaultGroup.SetActive(true);
                }
            }
            else {
                // In season 0 the first season's paywall progress decides: when it is completed or
                // LevelTryCount is 0 or less, the free-available group shows, otherwise the
                // free-unavailable group.
                LevelProgress paywallLevelProgress = Model.Root.
                    Player.Progress.MainProgress.Seasons[0].Paywall;
                var isUnavailable = paywallLevelProgress.IsCompleted ||
                    paywallLevelProgress.LevelTryCount <= 0;

                if (isUnavailable) {
                    _freeAvailableGroup.SetActive(true);
                }
                else {
                    _freeUnavailableGroup.SetActive(true);
                }
            }
            // The analytics number is Season + 2, so season 0 reports 2.
            _mainAnalyticsController.SendOpenEpisodeScreenViewEvent(_params.Season + 2);
            // Opened after a defeat, the window hides its exit button.
            if (_params.CallReason == PaywallWindowCallReason.FromDefeat) {
                _exitButton.SetActive(false);
            }
        }

        /// <summary>
        /// When every level but the paywall is done, this tries to start the ace-in-the-hole offer
        /// and opens the offers window only if the offer then reports available.
        /// </summary>
        public override void OnClose() {
            base.OnClose();
            StopAllCoroutines();
            var mainProgressPoint = Model.Root.Player.Progress.MainProgress.GetProgressPoint();
            if (mainProgressPoint.AllLevelsExceptPaywallCompleted) {
                AceInTheHoleOfferController aceInTheHoleOfferController = _regularOffersController.
                    GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
                aceInTheHoleOfferController.TryToStartOffer(AceInTheHoleStartType.AfterClosingPaywallWindow);
                if (aceInTheHoleOfferController.IsOfferAvailable()) {
                    WindowsManager.OpenWindow(WindowType.RegularOffers,
                        new RegularOffers.RegularOffersWindowParams(RegularOfferType.AceInTheHole,
                        null, RegularOffers.PopupWindowShowPlace.AfterLevel));
                }
            }
        }

        /// <summary>
        /// With zero lives the lives window opens on top and the paywall stays open. Otherwise the
        /// paywall closes and a game starts at level 20 of this season as a PayWall level from the
        /// map.
        /// </summary>
        private void PlayButtonClick() {
            if (_livesController.GetLivesCount() == 0) {
                WindowsManager.OpenWindow(WindowType.Lives, new Lives.LivesWindowParams(
                    Lives.LivesWindowCallReason.StartGame));
                return;
            }
            WindowsManager.CloseWindow(WindowType.Paywall, true);
            EventPublisher.Publish(new GameStart.Events.GameStartRequired(new GameParams(_params.Season, 20,
                Legacy.LevelType.PayWall, LevelStartCallType.FromMap)));
        }

        /// <summary>
        /// Checked in order: an owned map is spent for free, then 700 coins are charged if enough,
        /// else the bank opens for a 700 season transaction.
        /// </summary>
        private void BuyButtonClick() {
            AceInTheHoleOfferController aceInTheHoleOfferController = _regularOffersController.
                GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
            if (Model.Root.Player.Resources.AceInTheHoleMaps.MapsCount > 0) {
                SetPaywallProgressToCompleted(true);
                aceInTheHoleOfferController.DecreaseMapsCount();
                WindowsManager.CloseWindow(WindowType.Paywall, true);
                WindowsManager.OpenWindow(WindowType.NewSeason);
            }
            else if (_coinsController.IsEnoughCoins(700)) {
                _mainAnalyticsController.SendOpenEpisodeEvent(_params.Season + 2);
                SetPaywallProgressToCompleted(false);
                WindowsManager.CloseWindow(WindowType.Paywall, true);
                // While Season + 1 is under 62 the new-season window opens; for example, season 60
                // opens it, while season 61 switches the map season directly. That direct switch
                // needs the optionally injected map services.
                if (62 > _params.Season + 1) {
                    WindowsManager.OpenWindow(WindowType.NewSeason);
                }
                else {
                    _mapController.ResetLastPlayedLevelData();
                    _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
                    _mapController.UpdateMap(true);
                }
            }
            else {
                WindowsManager.OpenWindow(WindowType.Bank, new Bank.BankWindowParams(
                    new TransactionContext_Legacy(TransactionContextType_Legacy.Default, Payment.TransactionReason.Season, 700)));
            }
        }

        /// <summary>
        /// Used by the free groups; nothing is charged.
        /// </summary>
        private void GetForFreeButtonClick() {
            SetPaywallProgressToCompleted(true);
            WindowsManager.CloseWindow(WindowType.Paywall, true);
            WindowsManager.OpenWindow(WindowType.NewSeason);
        }

        /// <summary>
        /// Charges 700 coins unless free, then marks the model dirty.
        /// </summary>
        private void SetPaywallProgressToCompleted(bool free) {
            if (!free) {
                _coinsController.DecreaseCoinsCount(700);
            }
            Model.SetDirty();
        }
    }
}
