/*
 * Move component: initialize, move along a sequence, report IsMoving.
 */
using Game_Legacy.Moving;

namespace Game_Legacy
{
    public interface IMoveComponent
    {
        bool IsMoving { get; }
        void Move(MoveSequence moveSequence);
        void Initialize();
    }
}
