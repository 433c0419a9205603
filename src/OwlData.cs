/*
 * Coloured item data for an owl cell, tagged as ItemType.Owl.
 */
using Game;

public class OwlData : ColoredItemData
{
    public OwlData(ItemColor color) : base(color, true)
    {
        ItemType = ItemType.Owl;
    }
}
