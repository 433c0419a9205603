/*
 * Forwards a RequiredItemsHint event's coordinates and delay to HintController.StartHint, so the
 * event highlights those cells after the delay.
 */
using Game.Tutorials.Events;

namespace Game.Hint.EventHandlers
{
    public class StartHint : IEventHandler<RequiredItemsHint>
    {
        private readonly HintController _hintController;

        public StartHint(HintController hintController)
        {
            _hintController = hintController;
        }

        public void Handle(RequiredItemsHint eventMessage)
        {
            _hintController.StartHint(eventMessage.Coords, eventMessage.Delay);
        }
    }
}
