/*
 * Direction of a link between dragon items: previous (0) or next (1).
 */
namespace Game
{
    public enum DragonLinkType
    {
        Prev,
        Next,
    }
}
