/*
 * Handles RequiredItemsHint by starting a hint on the event's coordinates after the event's delay;
 * HintController registers this handler.
 */
using Mitaro.TreasureHunters.Game.Tutorials.Events;

namespace Mitaro.TreasureHunters.Game.Hint.EventHandlers
{
    public class StartHint : IEventHandler<RequiredItemsHint>
    {
        readonly HintController _hintController;
        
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
