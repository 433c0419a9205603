/*
 * Handles a treasure that is about to be destroyed. It starts the score view's flying item from
 * the treasure view's current world position.
 */
using Digger.Events;

namespace Digger.Score.EventHandlers
{
    public class AnimateScoreItem : IEventHandler<TreasureWillBeDestroyedRightNow>
    {
        private readonly ScoreView _scoreView;

        public AnimateScoreItem(ScoreView scoreView)
        {
            _scoreView = scoreView;
        }

        public void Handle(TreasureWillBeDestroyedRightNow eventMessage)
        {
            _scoreView.AnimateScoreItem(eventMessage.TreasureType, eventMessage.View.transform.position);
        }
    }
}
