/*
 * Parameterless signal fired by SceneModuleWithLastOrder on initialize.
 */
using Zenject;

namespace Scenes.Modules.LastOrderModules.Signals
{
    public class SceneModuleWithLastOrderHasBeenInitialized : Signal<SceneModuleWithLastOrderHasBeenInitialized>
    {
    }
}
