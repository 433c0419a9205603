/*
 * Item property holding settable target coordinates.
 */
using Scenes.Match3.Fields;

namespace Game_Legacy
{
    public interface IPortable : IItemProperty
    {
        Coords TargetCoords { get; set; }
    }
}
