/*
 * Binds the NoInternet window id using only the base window bindings.
 */
using Zenject;

namespace Windows.NoInternet
{
    public class NoInternetWindowInstaller : WindowInstaller<NoInternetWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.NoInternet;
    }
}
