using Zenject;

namespace Windows.RateApp
{
    /// <summary>
    /// Installer for the rate-app window; it needs no extra bindings.
    /// </summary>
    public class RateAppWindowInstaller : WindowInstaller<RateAppWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.RateApp;
    }
}
