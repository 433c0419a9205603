/*
 * Event messages that carry items: a click on a selectable item, entering a selectable item, and a
 * pair of swapped items. Their properties have private setters, so each message is fixed once it
 * is constructed.
 */
using Scenes.Match3.Items;

namespace Game_Legacy.GameField.Events
{
    public class SelectableItemClick : IEvent
    {
        public SelectableItemClick(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }

    public class ItemsSwapped : IEvent
    {
        public ItemsSwapped(BaseItem firstItem, BaseItem secondItem)
        {
            FirstItem = firstItem;
            SecondItem = secondItem;
        }

        public BaseItem FirstItem { get; private set; }
        public BaseItem SecondItem { get; private set; }
    }

    public class SelectableItemEnter : IEvent
    {
        public SelectableItemEnter(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }
}
