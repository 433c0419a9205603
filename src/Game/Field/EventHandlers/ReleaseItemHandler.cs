/*
 * Removes a released item from the field model at once, but returns it to the items pool only
 * after the event's ReleaseDelay, which is waited out in a coroutine.
 */
using Game.Field.Events;
using UnityEngine;

namespace Game.Field.EventHandlers
{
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

            CoroutineExtensions.Execute(HandleCoroutine(eventMessage));
        }

        private System.Collections.IEnumerator HandleCoroutine(ReleaseItem eventMessage)
        {
            // The item is already out of the field model during this wait, so field logic no
            // longer sees it while it is still pending release.
            yield return new WaitForSeconds(eventMessage.ReleaseDelay);

            _itemsPool.ReleaseItem(eventMessage.Item);
        }
    }
}
