/*
 * Marks whether a destruction node is a single cell or a group.
 */
namespace Game_Legacy.Damage
{
    public enum DestroyNodeType
    {
        Cell,
        Group
    }
}
