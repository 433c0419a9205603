/*
 * Starts a hint on the coordinates carried by a HintItems event and passes on its delay, which
 * defaults to 4.0 when the sender gives none.
 */
using JetBrains.Annotations;
using Game.Hint;

namespace EventHandlers.GameEventHandlers
{
    public class HintItemsHandler : IEventHandler<Events.GameEvents.HintItems>
    {
        private readonly HintController _hintController;

        public HintItemsHandler(HintController hintController)
        {
            _hintController = hintController;
        }

        public void Handle(Events.GameEvents.HintItems eventMessage)
        {
            _hintController.StartHint(eventMessage.Coords, eventMessage.Delay);
        }
    }
}
