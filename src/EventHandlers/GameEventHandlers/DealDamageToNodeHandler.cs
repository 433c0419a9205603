/*
 * Forwards the node from each DealDamageToNode event to the items-destroy controller's DamageNode,
 * holding no state of its own.
 */
namespace EventHandlers.GameEventHandlers
{
    public class DealDamageToNodeHandler : IEventHandler<Events.GameEvents.DealDamageToNode>
    {
        private readonly IItemsDestroyController _itemsDestroyController;

        public DealDamageToNodeHandler(IItemsDestroyController itemsDestroyController)
        {
            _itemsDestroyController = itemsDestroyController;
        }

        public void Handle(Events.GameEvents.DealDamageToNode eventMessage)
        {
            _itemsDestroyController.DamageNode(eventMessage.Node);
        }
    }
}
