/*
 * Rate-button state. The setter takes no argument, so it can mark the button pressed but never
 * clear it.
 */
namespace AppRate
{
    public interface IAppRateController
    {
        bool IsUserPressedAppRateButton();
        void SetAppRateButtonPressed();
    }
}
