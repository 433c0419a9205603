/*
 * Releases an item in two phases: it is taken out of the field grid at once, and only after
 * ReleaseDelay seconds (zero by default) is it returned to the items pool. The item's Coords must
 * still point at its cell when this runs, because Field.RemoveItem finds the cell through them.
 */
using System.Collections;
using UnityEngine;
using JetBrains.Annotations;

namespace EventHandlers.GameEventHandlers
{
    public class ReleaseItemHandler : IEventHandler<Events.GameEvents.ReleaseItem>
    {
        private readonly IItemsPool _itemsPool;

        private readonly Field _field;

        public ReleaseItemHandler(IItemsPool itemsPool, Field field)
        {
            _itemsPool = itemsPool;
            _field = field;
        }

        public void Handle(Events.GameEvents.ReleaseItem eventMessage)
        {
            _field.RemoveItem(eventMessage.Item);
            HandleCoroutine(eventMessage).Execute();
        }

        private IEnumerator HandleCoroutine(Events.GameEvents.ReleaseItem eventMessage)
        {
            yield return new WaitForSeconds(eventMessage.ReleaseDelay);
            _itemsPool.ReleaseItem(eventMessage.Item);
        }
    }
}
