/*
 * Handles a paid field clear. For a cat or sand clear it collects every blocker of that item type
 * from the field model. Each one is reported to the task signal and then released through a
 * ReleaseItem event, which removes it from the field and returns it to the pool. A dragon clear is
 * passed to the dragon mechanic.
 */
using System.Collections.Generic;
using Game.Field.Events;
using Game.Mechanics;
using Game.Field.Signals;

namespace Game.Field.EventHandlers
{
    public class ClearField : IEventHandler<UserBoughtClearField>
    {
        private readonly IFieldModel _fieldModel;
        private readonly IDragonMechanic _dragonMechanic;
        private readonly CheckTaskSignal.Trigger _checkTaskSignal;

        public ClearField(IFieldModel fieldModel, IDragonMechanic dragonMechanic, CheckTaskSignal.Trigger checkTaskSignal)
        {
            _fieldModel = fieldModel;
            _dragonMechanic = dragonMechanic;
            _checkTaskSignal = checkTaskSignal;
        }

        public void Handle(UserBoughtClearField eventMessage)
        {
            var items = new List<BaseItem>();
            switch (eventMessage.ClearFieldType)
            {
                case Windows.ClearField.ClearFieldType.Cats:
                    items = _fieldModel.GetAllBlockers<BaseItem>(ItemType.Cat);
                    break;
                case Windows.ClearField.ClearFieldType.Sands:
                    items = _fieldModel.GetAllBlockers<BaseItem>(ItemType.Sand);
                    break;
                // A dragon clear leaves items empty, so the loop below does nothing for it, and an
                // unlisted type clears nothing.
                case Windows.ClearField.ClearFieldType.Dragon:
                    _dragonMechanic.DestroyDragons();
                    break;
            }

            foreach (var item in items)
            {
                _checkTaskSignal.Fire(item, false);
                EventPublisher.Publish(new ReleaseItem(item));
            }
        }
    }
}
