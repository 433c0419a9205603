/*
 * Holds the score and task data; points are added per item or per move.
 */
using Game;
public interface IScoreController
{
	int Score
	{
		get;
	}

	TaskData TaskData
	{
		get;
	}

	void AddPointsForItem(BaseItem item);

	void AddPointsForMove();
}
