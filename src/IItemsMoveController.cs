/*
 * Queues move infos; StartMove then runs them with an optional finish callback and a moving type
 * defaulting to Move.
 */
using System;
using Game.Moving;

public interface IItemsMoveController
{
	bool IsMoving
	{
		get;
	}

	void AddItemToQueue(MoveInfo moveInfo);

	void StartMove(Action onMoveFinished = null, MovingType movingType = MovingType.Move);

	void OnItemMoveFinihed(MoveInfo moveInfo);
}
