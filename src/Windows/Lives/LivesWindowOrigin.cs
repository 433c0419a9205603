/*
 * Where the lives window was opened from, with LivesPanel as 0.
 */
namespace Windows.Lives
{
	public enum LivesWindowOrigin
	{
			LivesPanel,
			ReplayGame,
			StartGame
	}
}
