/*
 * Tracks one flag: set by SetAppRateButtonPressed, read back by IsUserPressedAppRateButton.
 */
namespace Mitaro.TreasureHunters.AppRate
{
    public interface IAppRateController
    {
        bool IsUserPressedAppRateButton();
        void SetAppRateButtonPressed();
    }
}
