/*
 * Routes click and enter events for selectable items to the field controller, click to ItemClick
 * and enter to ItemEnter, passing the item unchanged.
 */
using Game;
using Game.Field;

namespace EventHandlers.GameEventHandlers
{
    public class SelectableItemClickHandler : IEventHandler<Events.GameEvents.SelectableItemClick>, IEventHandler<Events.GameEvents.SelectableItemEnter>
    {
        private readonly FieldController _fieldController;

        public SelectableItemClickHandler(FieldController fieldController)
        {
            _fieldController = fieldController;
        }

        public void Handle(Events.GameEvents.SelectableItemClick eventMessage)
        {
            _fieldController.ItemClick(eventMessage.Item);
        }

        public void Handle(Events.GameEvents.SelectableItemEnter eventMessage)
        {
            _fieldController.ItemEnter(eventMessage.Item);
        }
    }
}
