/*
 * Tracks daily free-move use. CheckTime and UsingCount are saved, and each Match3 scene load
 * resets the count when the calendar day has changed and always clears the per-game flag.
 */
namespace Models.Roots.Players.Scenes.Match3.Moves.FreeMoves
{
    using System;
    using Newtonsoft.Json;
    using global::Scenes;
    using global::Scenes.Signals;
    using Zenject;

    public class FreeMovesModel : ModelNode, IInjectable
    {
        [JsonProperty("check_time")]
        public DateTime CheckTime;

        [JsonProperty("using_count")]
        public int UsingCount;

        [JsonIgnore]
        public bool DoesUserUseFreeMovesInCurrentGame;

        [JsonIgnore]
        private SceneHasBeenLoaded _sceneHasBeenLoaded;

        public FreeMovesModel()
        {
            // Starting one day back means the first Match3 load on an unsaved model sees a new day
            // and resets the count.
            CheckTime = DateTime.Now.AddDays(-1);
        }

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

            // Compares dates only: a check at 23:59 and one at 00:01 the next day count as
            // different days, while two loads on the same day keep UsingCount.
            if (DateTime.Now.Date != CheckTime.Date)
            {
                CheckTime = DateTime.Now;
                UsingCount = 0;
                SetDirty();
            }

            // Cleared on every Match3 load, whether or not the day changed.
            DoesUserUseFreeMovesInCurrentGame = false;
        }
    }
}
