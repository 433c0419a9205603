/*
 * Zenject signal carrying the WindowId, fired as the last step of Window.Setup.
 */
using Zenject;

namespace Windows.Signals
{
    public class WindowSetupHasBeenInvoked : Signal<WindowSetupHasBeenInvoked,WindowId>
    {
    }
}
