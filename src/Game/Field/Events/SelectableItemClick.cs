/*
 * Event message carrying one selectable item for click handling.
 */
namespace Game.Field.Events
{
    public class SelectableItemClick
    {
        public SelectableItemClick(BaseItem item)
        {
            Item = item;
        }

        public BaseItem Item { get; private set; }
    }
}
