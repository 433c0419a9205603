using Game;

// The game's own code, written from its callers: a dragon segment's links to its neighbours.
// The head has no Prev; the last segment has no Next.
public class DragonData : BaseItemData
{
    public DragonLinkData Next;
    public DragonLinkData Prev;

    public DragonData(DragonLinkData next, DragonLinkData prev)
    {
        ItemType = ItemType.Dragon;
        Next = next;
        Prev = prev;
    }
}
