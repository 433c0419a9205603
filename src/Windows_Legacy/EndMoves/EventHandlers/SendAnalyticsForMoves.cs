/*
 * Sends analytics for extra moves while EndMovesWindow has it subscribed to events. Moves bought
 * with coins produce two analytics calls, one on each controller. Moves gained through a friend
 * request produce a single invitation event on the NorneRio controller.
 */
using Analytics_Legacy.NorneRio;
using Analytics_Legacy.Main;

namespace Windows_Legacy.EndMoves.EventHandlers
{
    public class SendAnalyticsForMoves : IEventHandler<Events.UserBoughtMovesForCoins>,
        IEventHandler<Events.UserGetMovesForRequest>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;
        
        public SendAnalyticsForMoves(IMainAnalyticsController mainAnalyticsController, INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }
        
        public void Handle(Events.UserBoughtMovesForCoins eventMessage)
        {
            // A coin purchase is reported to both controllers.
            _mainAnalyticsController.SendGetExtraMovesEvent();
            _norneRioAnalyticsController.SendGetExtraMovesPurchase();
        }

        public void Handle(Events.UserGetMovesForRequest eventMessage)
        {
            // A friend request is reported only to the NorneRio controller.
            _norneRioAnalyticsController.SendGetExtraMovesInvitation();
        }
    }
}
