/*
 * Lists the five places a popup window may be shown.
 */
namespace Windows.RegularOffers
{
	public enum PopupWindowShowPlace
	{
		AppStart,
		Unpause,
		AfterLevel,
		LevelClick,
		ButtonClick
	}
}
