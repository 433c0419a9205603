/*
 * Zenject signal carrying the WindowId, fired from Window.Destroy before the close callback runs.
 */
using Zenject;

namespace Windows.Signals
{
    public class WindowHasBeenDestroyed : Signal<WindowHasBeenDestroyed,WindowId>
    {
    }
}
