/*
 * Coloured item data for a plain tile with its special kind; a colour of None marks the tile as
 * IsRandomColor.
 */
using LevelLoading;
using Game;

public class TileData : ColoredItemData
{
    public SuperType SuperType;
    public bool IsRandomColor;

    public TileData(ItemColor itemColor, SuperType superType) : base(itemColor, true)
    {
        ItemType = ItemType.Tile;

        SuperType = superType;

        IsRandomColor = (itemColor == ItemColor.None);
    }
}
