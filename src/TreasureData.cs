using Game;

// The game's own code, written from its callers: a treasure part knows the cell of the treasure
// generator it belongs to.
public class TreasureData : BaseItemData
{
    public ItemCoords TreasureCoords;

    public TreasureData(ItemCoords treasureCoords)
    {
        ItemType = ItemType.Treasure;
        TreasureCoords = treasureCoords;
    }
}
