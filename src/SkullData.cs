using Game;
using Game_Legacy;

// The game's own code, written from its callers: a skull is built from its level, which picks
// its colour (0 purple, 1 yellow, 2 green).
public class SkullData : BaseItemData
{
    public SkullType SkullType;

    public SkullData(int level)
    {
        ItemType = ItemType.Skull;
        SkullType = (SkullType)level;
    }
}
