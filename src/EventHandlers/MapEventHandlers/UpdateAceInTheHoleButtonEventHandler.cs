/*
 * Passes an update request for the Ace in the Hole button on to the button itself, which refreshes
 * its own state.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class UpdateAceInTheHoleButtonEventHandler : IEventHandler<UpdateAceInTheHoleButtonEvent>
    {
        private readonly AceInTheHoleButton _button;

        public UpdateAceInTheHoleButtonEventHandler(AceInTheHoleButton button)
        {
            _button = button;
        }

        public void Handle(UpdateAceInTheHoleButtonEvent eventMessage)
        {
            _button.UpdateState();
        }
    }
}
