/*
 * Zenject signal with no payload, announcing that the window blackout was hidden.
 */
using Zenject;

namespace Windows.Signals
{
    public class WindowBlackoutHasBeenHided : Signal<WindowBlackoutHasBeenHided>
    {
    }
}
