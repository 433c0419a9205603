/*
 * Keeps the current level's score and score mode in memory. Both return to their start values,
 * zero and Classic, whenever a Match3 scene finishes loading.
 */
namespace Models.Roots.Players.Scenes.Match3
{
    using global::Match3.Scores;
    using Newtonsoft.Json;
    using global::Scenes;
    using global::Scenes.Signals;
    using Zenject;

    public class ScoreModel : IInjectable
    {
        [JsonIgnore]
        private SceneHasBeenLoaded _sceneHasBeenLoaded;

        /// <summary>
        /// Public fields without JsonProperty. They stay out of saves because Match3Model marks the
        /// whole Score node JsonIgnore.
        /// </summary>
        public int Score;

        public ScoreMode ScoreMode;

        #region Injections

        [Inject]
        public void Construct(SceneHasBeenLoaded sceneHasBeenLoaded)
        {
            _sceneHasBeenLoaded = sceneHasBeenLoaded;
            _sceneHasBeenLoaded += OnSceneHasBeenLoaded;
        }

        #endregion

        private void OnSceneHasBeenLoaded(SceneId sceneId)
        {
            if (sceneId != SceneId.Match3)
            {
                return;
            }

            Reset();
        }

        #region Mixins

        /// <summary>
        /// Called only from the scene-load handler, after the Match3 scene id check.
        /// </summary>
        private void Reset()
        {
            Score = 0;
            ScoreMode = ScoreMode.Classic;
        }

        #endregion
    }
}
