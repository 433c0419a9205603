using Game;

// The game's own code, written from its callers: the data a DownItem is built from.
public class DownItemData : BaseItemData
{
    public DownItemType Type;

    public DownItemData(DownItemType type)
    {
        ItemType = ItemType.DownItem;
        Type = type;
    }
}
