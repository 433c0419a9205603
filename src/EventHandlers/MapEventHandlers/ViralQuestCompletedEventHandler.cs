/*
 * When a viral quest is completed, has the map's quest button refresh its state.
 */
using Events;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class ViralQuestCompletedEventHandler : IEventHandler<ViralQuestCompletedEvent>
    {
        private readonly QuestButton _questButton;

        public ViralQuestCompletedEventHandler(QuestButton questButton)
        {
            _questButton = questButton;
        }
        
        public void Handle(ViralQuestCompletedEvent eventMessage)
        {
            _questButton.UpdateState();
        }
    }
}
