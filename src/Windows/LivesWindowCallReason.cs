/*
 * Three reasons for opening the lives window: button, restart or start.
 */
namespace Windows
{
	public enum LivesWindowCallReason
	{
		LivesButtonClick,
		RestartGame,
		StartGame
	}
}
