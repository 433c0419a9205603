using Zenject;

namespace Scenes.Signals
{
    /// <summary>
    /// Fired with the id of each scene once it is loaded.
    /// </summary>
    public class SceneHasBeenLoaded : Signal<SceneHasBeenLoaded, SceneId>
    {
    }
}
