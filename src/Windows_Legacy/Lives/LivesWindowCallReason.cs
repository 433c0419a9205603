/*
 * Codes why the lives window is opened, explicitly numbered 0 to 2.
 */
namespace Windows_Legacy.Lives
{
    public enum LivesWindowCallReason
    {
        LivesButtonClick = 0,
        RestartGame = 1,
        StartGame = 2
    }
}
