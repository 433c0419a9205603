using Zenject;

namespace Windows.PortalWin
{
    /// <summary>
    /// Installer for the portal win window; it needs no extra bindings.
    /// </summary>
    public class PortalWinWindowInstaller : WindowInstaller<PortalWinWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.PortalWin;
    }
}
