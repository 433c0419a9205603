/*
 * Shows the button only while the VelvetSeason temporal offer is available; this is checked at
 * Start and on each UpdateState. A click opens the velvet season window with a null first argument
 * and the ButtonClick show place.
 */
using Mitaro.TreasureHunters.TemporalOffers;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.RegularOffers;
using Mitaro.TreasureHunters.Windows.SeasonOffer;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
	public class VelvetSeasonButton : BaseAnchorButton
	{
		[Inject] private readonly IWindowsController _windowsController;
		[Inject] private readonly ITemporalOffersController _temporalOffersController;

		public override void UpdateState()
		{
			gameObject.SetActive(_temporalOffersController.IsOfferAvailable(TemporalOfferType.VelvetSeason));
		}

		private void OnClick()
		{
			_windowsController.OpenWindow(WindowType.VelvetSeason, new SeasonOfferWindowParams(null, PopupWindowShowPlace.ButtonClick));
		}

		private void Start()
		{
			UpdateState();
		}
	}
}
