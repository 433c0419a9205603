/*
 * Item property for items moving along a MoveSequence, reporting IsMoving.
 */
using Game_Legacy.Moving;

namespace Game_Legacy
{
    public interface IMovable : IItemProperty
    {
        bool IsMoving { get; }
        void Move(MoveSequence moveSequence);
    }
}
