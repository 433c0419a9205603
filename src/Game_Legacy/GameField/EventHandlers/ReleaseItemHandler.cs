/*
 * Removes the item from the field right away, then returns it to the items pool after ReleaseDelay
 * seconds using a coroutine.
 */
using System.Collections;
using Game_Legacy.GameField.Events;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace Game_Legacy.GameField.EventHandlers
{
    public class ReleaseItemHandler : IEventHandler<ReleaseItem>
    {

        private readonly IItemsPool _itemsPool;
        private readonly IField _field;

        public ReleaseItemHandler(IItemsPool itemsPool, IField field)
        {
            _itemsPool = itemsPool;
            _field = field;
        }

        public void Handle(ReleaseItem eventMessage)
        {
            // Removal happens before the delay, so field logic no longer sees the item while its
            // release is pending in the pool.
            _field.RemoveItem(eventMessage.Item);
            HandleCoroutine(eventMessage).Execute(ExecutingSpace.Local);
        }

        IEnumerator HandleCoroutine(ReleaseItem eventMessage)
        {
            yield return new WaitForSeconds(eventMessage.ReleaseDelay);
            _itemsPool.ReleaseItem(eventMessage.Item);
        }
    }
}
