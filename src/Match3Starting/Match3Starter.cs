using Match3;
using Match3.Models.Seasons.Levels;
using Match3.SeasonsLoading;
using Match3.Worlds.LevelInfo;
using Models.Roots.Players.Other;
using Models.Roots.Players.Progress;
using Scenes;

// Starts a match-3 level (no file of the project held it), written from its callers (the menu, the level start,
// paywall, win and defeat windows): it loads the Match3 scene with the level's Match3Params. A caller that has no
// level model yet gets it from LevelsGetter; whether the level was won before and whether this is its first try
// come from the level's saved progress (a try count of 0, as the primary counts a first attempt), the daily
// reward's extra moves from DailyRewardsModel. The rewrite keeps no x2 booster (the primary's metaworld one), so a
// level starts without it.
namespace Match3Starting
{
    public class Match3Starter
    {
        private readonly LevelsGetter _levelsGetter;
        private readonly ProgressModel _progressModel;
        private readonly DailyRewardsModel _dailyRewardsModel;

        public Match3Starter(LevelsGetter levelsGetter, ProgressModel progressModel, DailyRewardsModel dailyRewardsModel)
        {
            _levelsGetter = levelsGetter;
            _progressModel = progressModel;
            _dailyRewardsModel = dailyRewardsModel;
        }

        public void StartMatch3(Match3Origin origin, ILevelInfo levelInfo, LevelModel levelModel = null)
        {
            LevelProgress levelProgress = _progressModel.GetLevel(levelInfo);

            var match3Params = new Match3Params(origin,
                levelInfo,
                levelModel ?? _levelsGetter.GetLevel(levelInfo),
                levelProgress.IsCompleted,
                false,
                _dailyRewardsModel.IsAdditionalMovesAvailable,
                levelProgress.LevelTryCount == 0);

            ScenesManager.LoadScene(SceneId.Match3, match3Params);
        }
    }
}
