/*
 * Registers the exit window under WindowId.Match3Exit with the default window bindings.
 */
namespace Windows.Match3Exit
{
    public class Match3ExitWindowInstaller : WindowInstaller<Match3ExitWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Exit;
    }
}
