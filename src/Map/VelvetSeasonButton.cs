/*
 * Map button shown only while the velvet season temporal offer is available. Its click opens the
 * velvet season window, passing null as the first SeasonOfferWindowParams argument and the
 * button-click show place. Visibility is checked in Start and on every UpdateState call.
 */
using TemporalOffers;
using UnityEngine;
using Windows;
using Windows.RegularOffers;
using Windows.SeasonOffer;
using Zenject;

namespace Map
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
