/*
 * Shows the paywall for a season. Initialize enables exactly one option group, chosen by the
 * opened season, owned ace-in-the-hole maps and whether the free unlock was used. The buttons
 * start a paywall level, spend a map or coins, or use the free unlock. Each unlock opens the
 * new-season window. Closing may start and show the ace-in-the-hole offer.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class PaywallWindow : BaseWindow
	{
		[Inject]
		private readonly IScenesController _scenesController;
		[Inject]
		private readonly IAnalyticsController _analyticsController;
		[Inject]
		private readonly IRegularOffersController _regularOffersController;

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

		PaywallWindowParams _params;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			// The cast yields null for other param types, and later uses of _params need a
			// PaywallWindowParams.
			_params = @params as PaywallWindowParams;

			// Everything is hidden first so that exactly one group is enabled below.
			_defaultGroup.SetActive(false);
			_freeAvailableGroup.SetActive(false);
			_freeUnavailableGroup.SetActive(false);
			_aceInTheHoleGroup.SetActive(false);

			if(UserDataHolder.GetOpenedLevel().OpenedSeason > 0)
			{
				var data = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole).Data;
				if(data.MapsCount > 0)
					_aceInTheHoleGroup.SetActive(true);
				else
				{
					// The shown price matches the 700 coins BuyButtonClick checks.
					_price.SetText(700.ToString());
					_defaultGroup.SetActive(true);
				}
			}
			else
			{
				if(!UserDataHolder.IsFirstPaywallLoosed())
					_freeAvailableGroup.SetActive(true);
				else
					_freeUnavailableGroup.SetActive(true);
			}

			_analyticsController.SendOpenEpisodeScreenViewEvent(_params.Season + 2);

			// After a defeat, the exit button is hidden and only the option buttons remain.
			if(_params.CallReason == PaywallWindowCallReason.FromDefeat)
				_exitButton.SetActive(false);
		}

		public override void OnClose()
		{
			base.OnClose();
			StopAllCoroutines();

            
			// The offer is tried only when the opened level is 20, the same level number the play
			// button starts.
			if(UserDataHolder.GetOpenedLevel().OpenedLevel == 20)
			{
				var controller = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
				controller.TryToStartOffer(AceInTheHoleStartType.AfterClosingPaywallWindow);

				// TryToStartOffer may not start the offer, so availability is checked before
				// opening its window.
				if(controller.IsOfferAvailable())
					_windowsController.OpenWindow(WindowType.RegularOffers, new RegularOffersWindowParams(RegularOfferType.AceInTheHole, null, PopupWindowCallReason.AfterLevel));
			}
		}

		private void PlayButtonClick()
		{
			// With no lives, the lives window opens and the paywall stays open.
			if(UserDataHolder.GetLives() == 0)
			{
				_windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.StartGame));
			}
			else
			{
				_windowsController.CloseWindow(WindowType.Paywall);
				_scenesController.LoadScene(SceneId.Game, new GameParams(_params.Season, 20, LevelType.PayWall, LevelStartCallType.FromMap));
			}
		}

		private void BuyButtonClick()
		{
			var controller = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
			var data = controller.Data;

			// Owned maps take priority over coins. Spending one opens the season with the true
			// flag, as the free unlock does, and sends no episode analytics.
			if(data.MapsCount > 0)
			{
				UserDataHolder.OpenSeason(_params.Season, true);
				controller.DecreaseMapsCount();
				_windowsController.CloseWindow(WindowType.Paywall);
				_windowsController.OpenWindow(WindowType.NewSeason);
			}
			else
			if(UserDataHolder.CheckCoins(700))
			{             
				_analyticsController.SendOpenEpisodeEvent(_params.Season + 2);

				UserDataHolder.OpenSeason(_params.Season, false);
                
				_windowsController.CloseWindow(WindowType.Paywall);
				_windowsController.OpenWindow(WindowType.NewSeason);
			}
			else
			{
				_windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.Season, TransactionCallReason.Season, null));
			}
		}

		private void GetForFreeButtonClick()
		{
			UserDataHolder.SetIsFreePaywallUsed(true);
			UserDataHolder.OpenSeason(_params.Season, true);

			_windowsController.CloseWindow(WindowType.Paywall);
			_windowsController.OpenWindow(WindowType.NewSeason);
		}
	}
}
