/*
 * Window that blocks a locked season and offers ways to open it: spending an ace-in-the-hole map,
 * paying 700 coins, a free unlock, or playing a paywall level. Initialize shows exactly one of
 * four groups, chosen from saved player progress and the offer's map count. The buy and free
 * handlers open the season through UserDataHolder, close this window and usually open the
 * new-season window. OnClose may then start the ace-in-the-hole offer.
 */
using Mitaro.TreasureHunters;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Zenject;
using UnityEngine;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using Mitaro.TreasureHunters.Windows.NewSeason;
using Mitaro.TreasureHunters.GameStart.Events;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Windows.Lives;
using Mitaro.TreasureHunters.Windows.Bank;
using Mitaro.TreasureHunters.Map.MapMoving;

namespace Mitaro.TreasureHunters.Windows.Paywall
{
    public class PaywallWindow : BaseWindow
    {
        [Inject]
        private readonly IScenesController _scenesController;
        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;
        [Inject]
        private readonly IRegularOffersController _regularOffersController;
        [Inject]
        private readonly ILivesController _livesController;
        [InjectOptional]
        private readonly IMapController _mapController;
        [InjectOptional]
        private readonly IMapMover _mapMover;
        [InjectOptional]
        private readonly IMapModel _mapModel;
        [Inject]
        private readonly NewSeasonWindowDataController _newSeasonWindowDataController;
        [Inject]
        private readonly ICoinsController _coinsController;

        [SerializeField]
        private TextMeshController _price;

        [SerializeField]
        private GameObject _defaultGroup;
        [SerializeField]
        private GameObject _freeAvailableGroup;
        [SerializeField]
        private GameObject _freeUnavailableGroup;
        [SerializeField]
        private GameObject _aceInTheHoleGroup;
        [SerializeField]
        private GameObject _exitButton;

        private PaywallWindowParams _params;

        public PaywallWindow() {}

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
		    _params = @params as PaywallWindowParams;

		    // All four groups start hidden so that the branch below leaves exactly one of them
		    // visible.
		    _defaultGroup.SetActive(false);
            _freeAvailableGroup.SetActive(false);
		    _freeUnavailableGroup.SetActive(false);
            _aceInTheHoleGroup.SetActive(false);

			// Once OpenedSeason is above 0, owned maps show the ace group and otherwise the
			// 700-coin price. Before that, the free group appears until IsFirstPaywallLoosed is
			// set, and after that the unavailable group appears.
			if (UserDataHolder.GetOpenedLevel().OpenedSeason > 0)
			{
				var offerController = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
				var data = offerController.Data;

				if (data.MapsCount > 0)
				{
					_aceInTheHoleGroup.SetActive(true);
				}
                else
	            {
					_price.SetText(700.ToString());
		            _defaultGroup.SetActive(true);
	            }
            }
            else if (!UserDataHolder.IsFirstPaywallLoosed())
		    {
		        _freeAvailableGroup.SetActive(true);
		    }
		    else
		    {
                _freeUnavailableGroup.SetActive(true);
            }

            // The analytics value is Season plus 2, so a paywall for Season 1 reports 3;
            // BuyButtonClick uses the same offset.
            _mainAnalyticsController.SendOpenEpisodeScreenViewEvent(_params.Season + 2);

		    // When opened after a defeat, the window hides its exit button.
		    if (_params.CallReason == PaywallWindowCallReason.FromDefeat)
		    {
                _exitButton.SetActive(false);
            }
        }

		public override void OnClose()
		{
			base.OnClose();
            StopAllCoroutines();

		    // Closing tries to start the ace-in-the-hole offer only when the opened level is
		    // exactly 20, and its popup opens only if the offer then reports itself available.
		    if (UserDataHolder.GetOpenedLevel().OpenedLevel == 20)
		    {
                var offerController = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
                offerController.TryToStartOffer(AceInTheHoleStartType.AfterClosingPaywallWindow);

                if (offerController.IsOfferAvailable())
                {
                    _windowsController.OpenWindow(WindowType.RegularOffers, new RegularOffers.RegularOffersWindowParams(RegularOfferType.AceInTheHole, null, RegularOffers.PopupWindowShowPlace.AfterLevel));
                }
		    }
        }

		private void PlayButtonClick()
		{
		    // With zero lives, the lives window opens on top and the paywall stays open.
		    if (_livesController.GetLivesCount() == 0)
		    {
                _windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.StartGame));
                return;
            }

			_windowsController.CloseWindow(WindowType.Paywall, true, false);

		    // Starts level 20 of the paywall's season as a PayWall level launched from the map.
		    EventPublisher.Publish(new GameStartRequired(new GameParams(_params.Season, 20, LevelType.PayWall, LevelStartCallType.FromMap)));
		}

        private void BuyButtonClick()
        {
            var offerController = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
            var data = offerController.Data;

            // A held map opens the season with the second argument true and uses up one map; no
            // coin check happens on this path.
            if (data.MapsCount > 0)
            {
                UserDataHolder.OpenSeason(_params.Season, true);
                offerController.DecreaseMapsCount();

                _windowsController.CloseWindow(WindowType.Paywall, true, false);
                _windowsController.OpenWindow(WindowType.NewSeason, null);
            }
            else
            {
                if (_coinsController.IsEnoughCoins(700))
                {
                    _mainAnalyticsController.SendOpenEpisodeEvent(_params.Season + 2);
                    // The coin path passes false as the second argument, unlike the map and free
                    // paths.
                    UserDataHolder.OpenSeason(_params.Season, false);

                    _windowsController.CloseWindow(WindowType.Paywall, true, false);

                    // With maxSeason 49, a Season of 47 gives 49 > 48 and opens the new-season
                    // window. A Season of 48 or above skips that window, saves the flag and season
                    // number, and moves the map to the next season directly, which needs the
                    // optional map bindings.
                    var maxSeason = 49;
                    if (maxSeason > _params.Season + 1)
                    {
                        _windowsController.OpenWindow(WindowType.NewSeason, null);
                    }
                    else
                    {
                        _newSeasonWindowDataController.NeedToShowNewSeasonWindow = true;
                        _newSeasonWindowDataController.SeasonNumber = _params.Season;

                        _mapController.ResetLastPlayedLevelData();
                        _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
                        _mapController.UpdateMap(true);
                    }
                }
                else
                {
                    // Too few coins opens the bank with a Season transaction context for the
                    // 700-coin amount.
                    _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new TransactionContext(TransactionReason.Season, 700)));
                }
            }
        }

		private void GetForFreeButtonClick()
		{
		    // Records that the free paywall was used, then opens the season with the second
		    // argument true.
		    UserDataHolder.SetIsFreePaywallUsed(true);
            UserDataHolder.OpenSeason(_params.Season, true);

		    _windowsController.CloseWindow(WindowType.Paywall, true, false);
		    _windowsController.OpenWindow(WindowType.NewSeason, null);
        }
    }
}
