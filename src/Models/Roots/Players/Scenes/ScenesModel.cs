using Models.Roots.Players.Scenes.Map;
using Newtonsoft.Json;
using Zenject;
using SceneId = global::Scenes.SceneId;
using SceneHasBeenLoaded = global::Scenes.Signals.SceneHasBeenLoaded;

namespace Models.Roots.Players.Scenes
{
    /// <summary>
    /// The state of the rewrite's scenes: the scene on screen (kept from SceneHasBeenLoaded), the map's and (in
    /// ScenesModel.2.cs, which needs the match-3 field) the match's models.
    /// </summary>
    public partial class ScenesModel : ModelNode, IInjectable
    {
        [JsonIgnore]
        public SceneId CurrentSceneId;

        [JsonProperty("map")]
        public MapModel Map = new MapModel();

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
