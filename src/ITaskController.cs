/*
 * Level task state: current targets and a win flag, task checks per item, winning or losing with a
 * reason, and parent positioning.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

public interface ITaskController
{
	List<LevelTarget> CurrentTargets
	{
		get;
	}

	bool IsWin
	{
		get;
	}

	void CheckTasksForItem(BaseItem item);

	void FixParentPosition(Vector3 position);

	void WinGame();

	void LoseGame(Windows.LevelDefeatCallReason callReason);
}
