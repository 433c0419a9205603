/*
 * Map button that shows only while the IndependenceDay temporal offer is available and opens that
 * offer's window on click. Start checks once; UpdateState is also what
 * AnchorButtonsGroup.UpdateStates calls on its listed buttons.
 */
using TemporalOffers;
using Windows;
using Windows.SeasonOffer;
using Zenject;

namespace Map
{
    public class DiggerButton : BaseAnchorButton
    {
        [Inject]
        private readonly IWindowsController _windowsController;

        [Inject]
        private readonly ITemporalOffersController _temporalOffersController;
        
        public override void UpdateState()
        {
            gameObject.SetActive(_temporalOffersController.IsOfferAvailable(TemporalOfferType.IndependenceDay));
        }

        private void OnClick()
        {
            _windowsController.OpenWindow(
                WindowType.IndependenceDayOffer,
                new SeasonOfferWindowParams(null, Windows.RegularOffers.PopupWindowShowPlace.ButtonClick)
            );
        }

        private void Start()
        {
            UpdateState();
        }
    }
}
