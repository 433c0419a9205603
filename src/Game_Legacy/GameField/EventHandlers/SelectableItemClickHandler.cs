/*
 * Forwards click and enter events for selectable items to FieldController's ItemClick and
 * ItemEnter; one class handles both event types.
 */
using Game_Legacy.GameField.Events;
using Zenject;

namespace Game_Legacy.GameField.EventHandlers
{
    public class SelectableItemClickHandler : IEventHandler<SelectableItemClick>,IEventHandler<SelectableItemEnter> 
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
