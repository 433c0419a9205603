/*
 * Adds points for moves and calls back when that is finished.
 */
using System;

public interface IMovesToScoreController
{
	void AddPointsForMoves(Action callback);
}
