/*
 * Handles a purchase of field clearing. For cats or sands it collects every blocker of that item
 * type from the field model, then publishes two events for each one: a task check with score
 * checking off, followed by a release. For dragons it only calls the dragon mechanic's
 * DestroyDragons and publishes nothing itself.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Mechanics;
using Mitaro.TreasureHunters.Windows.ClearField;
using JetBrains.Annotations;

namespace Mitaro.TreasureHunters.Game.Field.EventHandlers
{
    [UsedImplicitly]
    public class ClearField : IEventHandler<UserBoughtClearField>
    {
        private readonly IFieldModel _fieldModel;
        private readonly IDragonMechanic _dragonMechanic;

        public ClearField(
            IFieldModel fieldModel,
            IDragonMechanic dragonMechanic)
        {
            _fieldModel = fieldModel;
            _dragonMechanic = dragonMechanic;
        }
        
        public void Handle(UserBoughtClearField eventMessage)
        {
            // The list starts empty, so the Dragon case and any ClearFieldType not listed below
            // reach the loop with nothing to publish.
            var items = new List<BaseItem>();
            
            switch (eventMessage.ClearFieldType)
            {
                case ClearFieldType.Cats:
                    items = _fieldModel.GetAllBlockers<BaseItem>(ItemType.Cat);
                    break;
                
                case ClearFieldType.Sands:
                    items = _fieldModel.GetAllBlockers<BaseItem>(ItemType.Sand);
                    break;
                
                case ClearFieldType.Dragon:
                    _dragonMechanic.DestroyDragons();
                    break;
            }
            
            foreach (var item in items)
            {
                // For each item the task check is published before its ReleaseItem, and false sets
                // IsCheckScore off for these removals.
                EventPublisher.Publish(new CheckTaskEvent(item, false));
                EventPublisher.Publish(new ReleaseItem(item));
            }
        }
    }
}
