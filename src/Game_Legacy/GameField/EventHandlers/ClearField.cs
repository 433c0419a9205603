/*
 * Carries out a purchased clear-field action. For Cat, Sand or Liana it collects every blocker of
 * that id, credits its task without score, and publishes ReleaseItem so that the item is removed
 * from the field and returned to its pool. For Dragon it calls the dragon mechanic instead, and
 * other types do nothing.
 */
using System.Collections.Generic;
using Game_Legacy.Mechanics;
using Windows_Legacy.ClearField;
using Game_Legacy.GameField.Events;
using Zenject;
using Scenes.Match3.Items;

namespace Game_Legacy.GameField.EventHandlers
{
    public class ClearField : IEventHandler<UserBoughtClearField>
    {
        private readonly IField _field;
        private readonly IDragonMechanic _dragonMechanic;

        public ClearField(IField field, IDragonMechanic dragonMechanic)
        {
            _field = field;
            _dragonMechanic = dragonMechanic;
        }

        public void Handle(UserBoughtClearField eventMessage)
        {
            // The list stays empty for Dragon and for unmatched types, so the loop below does
            // nothing in those cases.
            List<BaseItem> items = new List<BaseItem>();
            switch (eventMessage.ClearFieldType)
            {

                case ClearFieldType.Cats:
                    items = _field.GetAllBlockers<BaseItem>(ItemId.Cat);
                    break;
                case ClearFieldType.Sands:
                    items = _field.GetAllBlockers<BaseItem>(ItemId.Sand);
                    break;
                case ClearFieldType.Dragon:
                    _dragonMechanic.DestroyDragons();
                    break;
                case ClearFieldType.Liana:
                    items = _field.GetAllBlockers<BaseItem>(ItemId.Liana);
                    break;
            }

            foreach (var item in items)
            {
                // Task credit is given before the release is published, while the item is still on
                // the field.
                item.TryToCompleteTaskWithoutScore();
                EventPublisher.Publish(new ReleaseItem(item));
            }
        }
    }
}
