/*
 * Zenject signal carrying the WindowId, fired as the last step of Window.Teardown.
 */
using Zenject;

namespace Windows.Signals
{
    public class WindowTeardownHasBeenInvoked : Signal<WindowTeardownHasBeenInvoked,WindowId>
    {
    }
}
