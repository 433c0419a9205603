/*
 * Carries the won level's info, used for the title, panels and map navigation, and its level
 * model, which Replay reuses.
 */
using Match3.Models.Seasons.Levels;
using Match3.Worlds.LevelInfo.ClassicWorld.Normal;

namespace Windows.Match3Win
{
    public class Match3WinWindowParams : IWindowParams
    {
        public readonly ClassicLevelInfo ClassicLevelInfo;
        public readonly LevelModel LevelModel;

        public Match3WinWindowParams(ClassicLevelInfo classicLevelInfo, LevelModel levelModel)
        {
            ClassicLevelInfo = classicLevelInfo;
            LevelModel = levelModel;
        }
    }
}
