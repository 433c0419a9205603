/*
 * Binds the Match3Tasks window id using only the base window bindings.
 */
using Zenject;

namespace Windows.Match3Tasks
{
    public class Match3TasksWindowInstaller : WindowInstaller<Match3TasksWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.Match3Tasks;
    }
}
