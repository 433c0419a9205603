/*
 * Zenject signal with no payload, announcing that the window blackout was shown.
 */
using Zenject;

namespace Windows.Signals
{
    public class WindowBlackoutHasBeenShown : Signal<WindowBlackoutHasBeenShown>
    {
    }
}
