/*
 * Binds the PortalTutorial window id using only the base window bindings.
 */
using Zenject;

namespace Windows.PortalTutorial
{
    public class PortalTutorialWindowInstaller : WindowInstaller<PortalTutorialWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.PortalTutorial;
    }
}
