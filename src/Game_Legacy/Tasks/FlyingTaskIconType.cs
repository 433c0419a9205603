/*
 * Flying task icon variants: default, treasure, totem.
 */
namespace Game_Legacy.Tasks
{
    public enum FlyingTaskIconType
    {
        Default,
        Treasure,
        Totem
    }
}
