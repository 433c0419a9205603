/*
 * Lists the states a level has on the map; Available comes first, so it is the default value.
 */
namespace Map.Levels
{
	public enum LevelState
	{
		Available,
		Current,
		Unavailable
	}
}
