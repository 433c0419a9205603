/*
 * Forwards selectable-item click and enter events to FieldController's ItemClick and ItemEnter,
 * passing each event's item unchanged.
 */
using Mitaro.TreasureHunters.Game.Field.Events;

namespace Mitaro.TreasureHunters.Game.Field.EventHandlers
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
