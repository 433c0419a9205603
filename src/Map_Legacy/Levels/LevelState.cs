/*
 * Progress state of a map level: completed, current or unavailable.
 */
namespace Map_Legacy.Levels
{
	public enum LevelState
	{
		Completed,
		Current,
		Unavailable,
	}
}
