/*
 * Lists the three reasons the lives window is opened.
 */
namespace Windows.Lives
{
	public enum LivesWindowCallReason
	{
		LivesButtonClick,
		RestartGame,
		StartGame
	}
}
