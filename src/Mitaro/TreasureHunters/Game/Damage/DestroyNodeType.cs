/*
 * Whether a destruction node is a single item (0) or a group (1).
 */
namespace Mitaro.TreasureHunters.Game.Damage
{
    public enum DestroyNodeType
    {
        Item,
        Group,
    }
}
