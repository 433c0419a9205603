/// <summary>
/// Counts remaining and used moves; it is initialised with a count, then decreased or increased.
/// </summary>
public interface IMovesController
{
	int RemainingMoves
	{
		get;
	}

	int UsedMoves
	{
		get;
	}

	void DecreaseMoves();

	void InitializeMoves(int count);

	void FakeDecreaseMoves();

	void IncreaseMoves(int moves);
}
