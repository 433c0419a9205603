/*
 * Zenject signal carrying the force version stored after a version check.
 */
using Zenject;

namespace VersionChecking.Signals
{
    public class VersionHasBeenChecked : Signal<VersionHasBeenChecked, int>
    {
    }
}
