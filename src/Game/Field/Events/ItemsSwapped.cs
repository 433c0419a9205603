/*
 * Event message naming both items of a swap. FieldController publishes it at the start of every
 * swap, including the swap back after a failed move.
 */
namespace Game.Field.Events
{
    public class ItemsSwapped
    {
        public ItemsSwapped(BaseItem firstItem, BaseItem secondItem)
        {
            FirstItem = firstItem;
            SecondItem = secondItem;
        }

        public BaseItem FirstItem { get; private set; }

        public BaseItem SecondItem { get; private set; }
    }
}
