/*
 * Turns the end-of-moves events into analytics calls. A coin purchase sends one event to the main
 * analytics and one to the NorneRio analytics. Getting moves by request sends only a NorneRio
 * invitation event. Both controllers arrive through the constructor.
 */
using Analytics.NorneRio;
using Analytics.Main;
using Windows.EndMoves.Events;

namespace Windows.EndMoves.EventHandlers
{
    public class SendAnalyticsForMoves : IEventHandler<UserBoughtMovesForCoins>, IEventHandler<UserGetMovesForRequest>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;

        public SendAnalyticsForMoves(IMainAnalyticsController mainAnalyticsController,
            INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }
        
        /// <summary>
        /// Published by EndMovesWindow after coins are spent and 5 moves are added.
        /// </summary>
        public void Handle(UserBoughtMovesForCoins eventMessage)
        {
            _mainAnalyticsController.SendGetExtraMovesEvent();
            _norneRioAnalyticsController.SendGetExtraMovesPurchase();
        }

        public void Handle(UserGetMovesForRequest eventMessage)
        {
            _norneRioAnalyticsController.SendGetExtraMovesInvitation();
        }
    }
}
