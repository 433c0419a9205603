/*
 * Registers the force-update window under WindowId.ForceUpdate with the base installer.
 */
namespace Windows.ForceUpdate
{
    public class ForceUpdateWindowInstaller : WindowInstaller<ForceUpdateWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.ForceUpdate;
    }
}
