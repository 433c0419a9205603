using Zenject;

namespace Scenes.Signals
{
    /// <summary>
    /// Fired by a scene's entry point once the scene is set up and may be shown.
    /// </summary>
    public class SceneReadyToShow : Signal<SceneReadyToShow>
    {
    }
}
