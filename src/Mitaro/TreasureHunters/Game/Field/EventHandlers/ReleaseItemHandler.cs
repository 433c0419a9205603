/*
 * Takes a released item out of the field model at once but returns it to the items pool only after
 * the event's delay, run as a coroutine started through Execute. The item therefore leaves the
 * grid immediately while its object is held back from the pool for the wait.
 */
using System.Collections;
using Mitaro.TreasureHunters.Game.Field.Events;
using JetBrains.Annotations;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Field.EventHandlers
{
    [UsedImplicitly]
    public class ReleaseItemHandler : IEventHandler<ReleaseItem>
    {
        private readonly IItemsPool _itemsPool;
        private readonly IFieldModel _fieldModel;

        public ReleaseItemHandler(IItemsPool itemsPool, IFieldModel fieldModel)
        {
            _itemsPool = itemsPool;
            _fieldModel = fieldModel;
        }
        
        public void Handle(ReleaseItem eventMessage)
        {
            _fieldModel.RemoveItem(eventMessage.Item);

            HandleCoroutine(eventMessage).Execute();
        }

        private IEnumerator HandleCoroutine(ReleaseItem eventMessage)
        {
            yield return new WaitForSeconds(eventMessage.ReleaseDelay);
            
            _itemsPool.ReleaseItem(eventMessage.Item);
        }
    }
}
