/*
 * Collects assorted player data and several small sub-models under one serialized node. Once
 * injected, it listens for scene loads and counts each load of the Match3 scene as a played game,
 * marking itself dirty so the count is saved.
 */
using System;
using Newtonsoft.Json;
using Scenes;
using Scenes.Signals;
using Zenject;

namespace Models.Roots.Players.Other
{
    public class OtherModel : ModelNode, IInjectable
    {
        #region DI

        [JsonIgnore]
        private SceneHasBeenLoaded _sceneHasBeenLoaded;

        [Inject]
        public void Construct(SceneHasBeenLoaded sceneHasBeenLoaded)
        {
            this._sceneHasBeenLoaded = sceneHasBeenLoaded;

            this._sceneHasBeenLoaded += this.OnSceneHasBeenLoaded;
        }

        #endregion

        public OtherModel()
        {
            // Formatted UTC time fixed at construction; a saved value replaces it on load, so it
            // keeps the first recorded time.
            this.InstallTime = DateTime.UtcNow.ToString("yyyy.MM.dd HH:mm:ss");
        }

        private void OnSceneHasBeenLoaded(SceneId sceneId)
        {
            // Only Match3 loads count; every other scene is ignored.
            if (sceneId == SceneId.Match3)
            {
                this.PlayedGamesCount++;
                this.SetDirty();
            }
        }

        #region Json

        [JsonProperty("install_time")]
        public string InstallTime;

        [JsonProperty("played_games_count")]
        public int PlayedGamesCount;

        [JsonProperty("rate_button_was_pressed")]
        public bool RateButtonWasPressed;

        /// <summary>
        /// Sub-models are created with defaults so a new player has a complete tree before anything
        /// is loaded.
        /// </summary>
        [JsonProperty("version_checking")]
        public VersionCheckingModel VersionChecking = new VersionCheckingModel();

        [JsonProperty("comix")]
        public ComixModel Comix = new ComixModel();

        [JsonProperty("daily_bonus")]
        public DailyRewardsModel DailyRewards = new DailyRewardsModel();

        [JsonProperty("rewards")]
        public Rewards Rewards = new Rewards();

        [JsonProperty("scratch_lottery")]
        public ScratchLotteryModel ScratchLottery = new ScratchLotteryModel();
        
        [JsonProperty("was_cache_cleared_for_ios_2017")]
        public bool WasCacheClearedForIos2017;

        #endregion
    }
}
