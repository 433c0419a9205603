/*
 * Lists the three states a map level can be in.
 */
namespace Map
{
	public enum LevelState
	{
		Available,
		Current,
		Unavailable
	}
}
