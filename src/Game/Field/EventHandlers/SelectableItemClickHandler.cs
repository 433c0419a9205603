/*
 * Forwards two field events to FieldController: a selectable item click goes to ItemClick and an
 * enter event goes to ItemEnter, each with the event's item.
 */
using Game.Field.Events;

namespace Game.Field.EventHandlers
{
    public class SelectableItemClickHandler : IEventHandler<SelectableItemClick>, IEventHandler<SelectableItemEnter>
    {
        private readonly FieldController _fieldController;

        public SelectableItemClickHandler(FieldController fieldController)
        {
            _fieldController = fieldController;
        }

        public void Handle(SelectableItemClick eventMessage)
        {
            _fieldController.ItemClick(eventMessage.Item);
        }

        public void Handle(SelectableItemEnter eventMessage)
        {
            _fieldController.ItemEnter(eventMessage.Item);
        }
    }
}
