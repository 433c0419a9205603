/*
 * Moves an item along a MoveDataSequence and signals the end through a callback.
 */
using Match3.ItemsMoving;
using System;

namespace Match3.Items.Properties
{
	public interface IMovable : IProperty
	{
		void Move(MoveDataSequence moveDataSequence, Action onMoveFinished);
	}
}
