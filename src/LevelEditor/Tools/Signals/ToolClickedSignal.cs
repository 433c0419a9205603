/*
 * Carries the tool whose select action was triggered by a click.
 */
using Zenject;

namespace LevelEditor.Tools.Signals
{
    public class ToolClickedSignal : Signal<ToolClickedSignal, Tool> { }
}
