/*
 * Passes the item carried by each add-point event to the score controller's AddPointsForItem,
 * adding no filtering or logic of its own.
 */
using Game_Legacy.Score;
using Game_Legacy.GameField.Events;

namespace Game_Legacy.Tasks.EventHandlers
{
    public class AddPointToScoreEventHandler : IEventHandler<AddPointToScoreEvent>
    {
        private readonly IScoreController _scoreController;
        
        public AddPointToScoreEventHandler(IScoreController scoreController)
        {
            _scoreController = scoreController;
        }
        
        public void Handle(AddPointToScoreEvent eventMessage)
        {
            _scoreController.AddPointsForItem(eventMessage.Item);
        }
    }
}
