/*
 * Item property for items moved by the mixer along a MoveSequence.
 */
using Game_Legacy.Moving;

namespace Game_Legacy
{
    public interface IMixerable : IItemProperty
    {
        void Move(MoveSequence moveSequence);
    }
}
