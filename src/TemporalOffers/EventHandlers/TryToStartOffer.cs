/*
 * Asks the temporal offers controller to start the new-season offer after a qualifying level win.
 */
using Game.Task.Events;

namespace TemporalOffers.EventHandlers
{
    public class TryToStartOffer : IEventHandler<UserWonLevel>
    {
        private readonly ITemporalOffersController _temporalOffersController;

        public TryToStartOffer(ITemporalOffersController temporalOffersController)
        {
            _temporalOffersController = temporalOffersController;
        }

        public void Handle(UserWonLevel eventMessage)
        {
            // All three conditions must hold: an odd season index such as 1 or 3 (not 0 or 2),
            // level index 0, and a first win, which excludes repeated wins.
            if (eventMessage.Season % 2 == 1 && eventMessage.Level == 0 && eventMessage.EndBattleResult.IsFirstWin)
            {
                _temporalOffersController.StartOffer(TemporalOfferType.NewSeasonOffer);
            }
        }
    }
}
