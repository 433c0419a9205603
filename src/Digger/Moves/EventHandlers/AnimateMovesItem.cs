/*
 * When a first aid kit is about to be removed, starts the flying moves item from the kit view's
 * world position.
 */
using Digger.Events;

namespace Digger.Moves.EventHandlers
{
    public class AnimateMovesItem : IEventHandler<FirstAidKitWillBeDestroyedRightNow>
    {
        private readonly MovesView _movesView;

        public AnimateMovesItem(MovesView movesView)
        {
            _movesView = movesView;
        }
        
        public void Handle(FirstAidKitWillBeDestroyedRightNow eventMessage)
        {
            _movesView.AnimateScoreItem(eventMessage.View.transform.position);
        }
    }
}
