/*
 * AddSequence queues MoveSequence objects and StartMove begins moving them, with an optional
 * finish callback and MovingType.Move when none is given; OnItemMoveFinihed reports one sequence
 * done. MotionType and MovingType are declared alongside.
 */
using System;

namespace Game_Legacy.Moving
{
    public interface IMovingController
    {
        bool IsMoving { get; }

        void AddSequence(MoveSequence moveSequence);
        void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move);
        void OnItemMoveFinihed(MoveSequence moveSequence);
    }
    
    public enum MotionType
    {
        Default,
        Portal
    }
    
    public enum MovingType
    {
        Move,
        Mixer
    }
}
