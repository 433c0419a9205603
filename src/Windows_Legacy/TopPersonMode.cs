/*
 * Where top persons are shown from: the level start and win windows, or the champion window.
 */
namespace Windows_Legacy
{
	public enum TopPersonMode
	{
		FromLevelStartAndWinWindows,
		FromChampionWindow
	}
}
