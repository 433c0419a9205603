/*
 * Codes where a popup window is shown, explicitly numbered 0 to 4.
 */
namespace Windows_Legacy.RegularOffers
{
    public enum PopupWindowShowPlace
    {
        AppStart = 0,
        Unpause = 1,
        AfterLevel = 2,
        LevelClick = 3,
        ButtonClick = 4
    }
}
