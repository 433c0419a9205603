/*
 * Passes item damage to the items-destroy controller with the destroyed flag and release delay,
 * and reports destroyed items to achievements.
 */
using GPG.Achievements;
namespace EventHandlers.GameEventHandlers
{
    public class ItemDamagedHandler : IEventHandler<Events.GameEvents.ItemDamaged>
    {
        private readonly IItemsDestroyController _itemsDestroyController;
        private readonly IAchievementsHandler _achievementsHandler;

        public ItemDamagedHandler(IItemsDestroyController itemsDestroyController, IAchievementsHandler achievementsHandler)
        {
            _itemsDestroyController = itemsDestroyController;
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(Events.GameEvents.ItemDamaged eventMessage)
        {
            _itemsDestroyController.ItemDamaged(eventMessage.Item, eventMessage.IsDestroyed, eventMessage.ReleaseDelay);
            // Achievements hear only about destroyed items, after the destroy controller has
            // handled the damage.
            if (eventMessage.IsDestroyed)
            {
                _achievementsHandler.ItemDestroyed(eventMessage.Item);
            }
        }
    }
}
