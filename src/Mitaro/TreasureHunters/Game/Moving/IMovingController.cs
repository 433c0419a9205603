/*
 * Moves are queued with AddItemToQueue, then StartMove runs them with an optional callback and a
 * MovingType defaulting to Move; OnItemMoveFinihed takes one finished MoveInfo.
 */
using System;

namespace Game.Moving
{
    public interface IMovingController
    {
        bool IsMoving { get; }

        void AddItemToQueue(MoveInfo moveInfo);
        void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move);
        void OnItemMoveFinihed(MoveInfo moveInfo);
    }
}
