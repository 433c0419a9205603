/*
 * Carries the sub-tool group that has just been shown.
 */
using Zenject;

namespace LevelEditor.Tools.Signals
{
    public class SubToolsOpenedSignal : Signal<SubToolsOpenedSignal, SubTools> { }
}
