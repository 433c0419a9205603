/*
 * Lists the seven contexts in which a level can be lost.
 */
namespace Windows.LevelDefeat
{
	public enum LevelLoseContext
	{
		EndMoves,
		Exit,
		Bird,
		Petard,
		Cats,
		Sands,
		Dragon
	}
}
