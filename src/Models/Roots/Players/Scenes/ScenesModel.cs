using Models.Roots.Players.Scenes.Map;
using Models.Roots.Players.Scenes.Match3;
using Newtonsoft.Json;
using Zenject;
using SceneId = global::Scenes.SceneId;
using SceneHasBeenLoaded = global::Scenes.Signals.SceneHasBeenLoaded;

namespace Models.Roots.Players.Scenes
{
    /// <summary>
    /// The state of the rewrite's scenes: the scene on screen (kept from SceneHasBeenLoaded), the map's and the
    /// match's models.
    /// </summary>
    public class ScenesModel : ModelNode, IInjectable
    {
        [JsonIgnore]
        public SceneId CurrentSceneId;

        [JsonProperty("map")]
        public MapModel Map = new MapModel();

        [JsonProperty("match3")]
        public Match3Model Match3 = new Match3Model();

        [Inject]
        public void Construct(SceneHasBeenLoaded sceneHasBeenLoaded)
        {
            sceneHasBeenLoaded += OnSceneHasBeenLoaded;
        }

        private void OnSceneHasBeenLoaded(SceneId sceneId)
        {
            CurrentSceneId = sceneId;
        }
    }
}
