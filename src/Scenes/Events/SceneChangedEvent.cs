/*
 * Published after a scene change, carrying the scene left and the scene entered.
 */
namespace Scenes.Events
{
    public class SceneChangedEvent
    {
        public SceneChangedEvent(SceneId lastScene, SceneId newScene)
        {
            LastScene = lastScene;
            NewScene = newScene;
        }

        public SceneId LastScene { get; private set; }
        public SceneId NewScene { get; private set; }
    }
}
