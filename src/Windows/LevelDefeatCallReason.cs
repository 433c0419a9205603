/*
 * Two reasons the level-defeat window is called: losing or exiting.
 */
namespace Windows
{
	public enum LevelDefeatCallReason
	{
		Lose,
		Exit
	}
}
