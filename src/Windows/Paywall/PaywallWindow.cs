/*
 * Decides how a locked season is offered on this screen and carries out the chosen unlock.
 * Initialize hides all four option groups and then shows exactly one. The choice depends on
 * whether any season is opened yet, on the ace-in-the-hole map count and on whether the first
 * paywall was already spent. The click handlers unlock the season through UserDataHolder by map,
 * by coins or for free, or start the paywall level instead. OnClose may chain into the
 * ace-in-the-hole offer window when the opened level is 20.
 */
using Analytics.Main;
using Coins;
using DG.Tweening;
using Game;
using GameStart.Events;
using Lives;
using Map;
using Map.MapMoving;
using Payment;
using RegularOffers;
using Scenes;
using UnityEngine;
using UnityEngine.Advertisements;
using Zenject;
using Currency;

namespace Windows.Paywall
{
	public class PaywallWindow : BaseWindow
	{
		[Inject] private readonly IScenesController _scenesController;
		[Inject] private readonly IMainAnalyticsController _mainAnalyticsController;
		[Inject] private readonly IRegularOffersController _regularOffersController;
		[Inject] private readonly ILivesController _livesController;
		/// <summary>
		/// Optional bindings: only the coin branch of BuyButtonClick for the later seasons reads
		/// them, so that branch needs a context where they are bound.
		/// </summary>
		[InjectOptional] private readonly IMapController _mapController;
		[InjectOptional] private readonly IMapMover _mapMover;
		[InjectOptional] private readonly IMapModel _mapModel;
		[Inject] private readonly NewSeason.NewSeasonWindowDataController _newSeasonWindowDataController;
		[Inject] private readonly ICoinsController _coinsController;

		[SerializeField] private TextMeshController _price;
		[SerializeField] private GameObject _defaultGroup;
		[SerializeField] private GameObject _freeAvailableGroup;
		[SerializeField] private GameObject _freeUnavailableGroup;
		[SerializeField] private GameObject _aceInTheHoleGroup;
		[SerializeField] private GameObject _exitButton;
		
		/// <summary>
		/// Set in Initialize; its Season is the season being unlocked and is read by every click
		/// handler.
		/// </summary>
		private PaywallWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as PaywallWindowParams;
			// All groups start hidden, so only the branch below decides which one is visible.
			_defaultGroup.SetActive(false);
			_freeAvailableGroup.SetActive(false);
			_freeUnavailableGroup.SetActive(false);
			_aceInTheHoleGroup.SetActive(false);

			// Once any season is opened the free groups are never shown: a held map shows the
			// ace-in-the-hole group, otherwise the coin price is shown.
			if (UserDataHolder.GetOpenedLevel().OpenedSeason > 0)
			{
				var aceInTheHoleOfferController =
					_regularOffersController.GetOfferController<global::RegularOffers.AceInTheHole.AceInTheHoleOfferController>(
						RegularOfferType.AceInTheHole);
				var aceInTheHoleOfferData = aceInTheHoleOfferController.Data;
				if (aceInTheHoleOfferData.MapsCount > 0)
				{
					_aceInTheHoleGroup.SetActive(true);
				}
				else
				{
					// The same 700 is checked against the coins and sent to the bank window in
					// BuyButtonClick, so change all three together.
					_price.SetText(700.ToString());
					_defaultGroup.SetActive(true);
				}
			}
			else
			{
				if (!UserDataHolder.IsFirstPaywallLoosed())
				{
					_freeAvailableGroup.SetActive(true);
				}
				else
				{
					_freeUnavailableGroup.SetActive(true);
				}
			}

			_mainAnalyticsController.SendOpenEpisodeScreenViewEvent(_params.Season + 2);
			if (_params.CallReason == PaywallWindowCallReason.FromDefeat)
			{
				// Hidden only for the defeat call reason; other reasons leave the button as the
				// prefab has it.
				_exitButton.SetActive(false);
			}
		}

		public override void OnClose()
		{
			base.OnClose();
			// Stops any coroutines this window started before the offer check below.
			StopAllCoroutines();

			// The ace-in-the-hole offer is tried only at opened level 20, and its window opens
			// only if that start attempt left the offer available.
			if (UserDataHolder.GetOpenedLevel().OpenedLevel == 20)
			{
				var offerController = _regularOffersController
					.GetOfferController<global::RegularOffers.AceInTheHole.AceInTheHoleOfferController>(
						RegularOfferType.AceInTheHole);
				offerController.TryToStartOffer(global::RegularOffers.AceInTheHole.AceInTheHoleStartType
					.AfterClosingPaywallWindow);
				if (offerController.IsOfferAvailable())
				{
					_windowsController.OpenWindow(WindowType.RegularOffers,
						new RegularOffers.RegularOffersWindowParams(RegularOfferType.AceInTheHole, null,
							RegularOffers.PopupWindowShowPlace.AfterLevel));
				}
			}
		}

		private void PlayButtonClick()
		{
			// With no lives the Lives window opens on top and the paywall stays; otherwise the
			// paywall closes before the game start event is published.
			if (_livesController.GetLivesCount() == 0)
			{
				_windowsController.OpenWindow(WindowType.Lives, new Lives.LivesWindowParams(Lives.LivesWindowCallReason.StartGame));
			}
			else
			{
				_windowsController.CloseWindow(WindowType.Paywall, true, false);
				// Starts level 20 of the paywall season with the PayWall level type.
				EventPublisher.Publish(new GameStartRequired(new GameParams(_params.Season, 20, LevelType.PayWall, LevelStartCallType.FromMap)));
			}
		}

		private void BuyButtonClick()
		{
			var offerController =
				_regularOffersController.GetOfferController<global::RegularOffers.AceInTheHole.AceInTheHoleOfferController>(
					RegularOfferType.AceInTheHole);
			var aceInTheHoleOfferData = offerController.Data;
			// A held map unlocks the season without coins and is used up here.
			if (aceInTheHoleOfferData.MapsCount > 0)
			{
				UserDataHolder.OpenSeason(_params.Season, true);
				offerController.DecreaseMapsCount();
				_windowsController.CloseWindow(WindowType.Paywall, true, false);
				_windowsController.OpenWindow(WindowType.NewSeason, null);
			}
			else
			{
				// IsEnoughCoins only checks the balance; no coins are taken in this method.
				if (_coinsController.IsEnoughCoins(700))
				{
					_mainAnalyticsController.SendOpenEpisodeEvent(_params.Season + 2);
					UserDataHolder.OpenSeason(_params.Season, false);					
					_windowsController.CloseWindow(WindowType.Paywall, true, false);
					// Seasons below 50 open the NewSeason window at once. For example, Season 49
					// gives 50 < 51, but Season 50 gives 51, which takes the else branch: it flags
					// the NewSeason window for later and moves the map to the next season.
					if (51 > _params.Season + 1)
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
					// Short on coins: the bank window opens with a season transaction of 700, and
					// the paywall stays open.
					_windowsController.OpenWindow(WindowType.Bank, new global::Windows.Bank.BankWindowParams(new TransactionContext(TransactionReason.Season, 700), null));
				}
			}
		}

		private void GetForFreeButtonClick()
		{
			// Spends the free unlock first, then opens the season and replaces the paywall with
			// the NewSeason window.
			UserDataHolder.SetIsFreePaywallUsed(true);
			UserDataHolder.OpenSeason(_params.Season, true);
			_windowsController.CloseWindow(WindowType.Paywall, true, false);
			_windowsController.OpenWindow(WindowType.NewSeason, null);
		}
	}
}
