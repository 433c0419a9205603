/*
 * Handles successful purchases of the metaworld skip-level item by adding one skip-level ticket
 * through the metaworld controller. Purchases of any other shop item type return without effect.
 */
using Payment.Events;
using ValberelLib;

namespace Metaworld.EventHandlers
{
    public class SkipLevel : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly IMetaworldController _metaworldController;

        public SkipLevel(IMetaworldController metaworldController)
        {
            _metaworldController = metaworldController;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            if (eventMessage.PurchaseData.Type != ShopItemType.MetaworldSkipLevel)
            {
                return;
            }

            _metaworldController.AddSkipLevelTicket();
        }
    }
}
