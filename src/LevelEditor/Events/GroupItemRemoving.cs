/*
 * Event carrying the item being removed; RemoveGroupItems reads its model's group parent
 * coordinates.
 */
using LevelEditor.FieldArea;

namespace LevelEditor.Events
{
    public class GroupItemRemoving : IEvent
    {
        public Item Item;

        public GroupItemRemoving(Item item)
        {
            Item = item;
        }
    }
}
