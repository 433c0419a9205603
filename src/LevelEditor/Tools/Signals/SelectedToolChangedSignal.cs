/*
 * Carries the newly selected tool, or null when the selection is cleared.
 */
using Zenject;

namespace LevelEditor.Tools.Signals
{
    public class SelectedToolChangedSignal : Signal<SelectedToolChangedSignal, Tool> { }
}
