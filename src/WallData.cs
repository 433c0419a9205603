using Game;
using Game_Legacy;

// The game's own code, written from its callers: the side of the cell a wall covers and the
// colour of tile its slot takes (ItemColor.None for a wall without a slot).
public class WallData : BaseItemData
{
    public WallType WallType;
    public ItemColor WallSlot;

    public WallData(WallType wallType, ItemColor wallSlot)
    {
        ItemType = ItemType.Wall;
        WallType = wallType;
        WallSlot = wallSlot;
    }
}
