/*
 * Reasons a level is lost, with EndMoves as 0 and the default.
 */
namespace Scenes.Match3.Tasks
{
	public enum LevelDefeatReason
	{
					EndMoves,
					Exit,
					Owls,
					Bombs,
					OverShuffle
	}
}
