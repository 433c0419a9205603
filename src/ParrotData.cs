/*
 * Coloured item data for a parrot cell, tagged as ItemType.Parrot.
 */
using Game;

public class ParrotData : ColoredItemData
{
    public ParrotData(ItemColor color) : base(color, true)
    {
        ItemType = ItemType.Parrot;
    }
}
