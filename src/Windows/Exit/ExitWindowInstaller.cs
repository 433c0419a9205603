/*
 * Registers the exit window under WindowId.Exit with just the base window installer.
 */
namespace Windows.Exit
{
    public class ExitWindowInstaller : WindowInstaller<ExitWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Exit;
    }
}
