/// <summary>
/// IsFreeMovesUsedInThisGame is read-write; IsFreeMovesAvailable is read-only.
/// </summary>
public interface IFreeMovesController
{
	bool IsFreeMovesUsedInThisGame
	{
		get;
		set;
	}
	bool IsFreeMovesAvailable
	{
		get;
	}
}
