/*
 * Carries the inputs a match-3 scene is opened with. Every field is readonly and set once by the
 * constructor, so the values cannot change after the object is built.
 */
using Match3.Models.Seasons.Levels;
using Match3.Worlds.LevelInfo;
using Scenes;


namespace Match3
{
    public class Match3Params : ISceneParams
    {
        public readonly ILevelInfo LevelInfo;
        public readonly LevelModel LevelModel;
        public readonly bool WasCompleted;
        public readonly bool IsX2Mode;
        public readonly bool AreDailyRewardsMoves;
        public readonly Match3Origin Origin;
        /// <summary>
        /// Match3Scene reads this flag to choose between the new-game and replay analytics events.
        /// </summary>
        public readonly bool IsFirstTry;

        public Match3Params(Match3Origin origin, ILevelInfo levelInfo, LevelModel levelModel, bool wasCompleted, bool isX2Mode, bool areDailyRewardsMoves, bool isFirstTry)
        {
            Origin = origin;
            LevelInfo = levelInfo;
            LevelModel = levelModel;
            WasCompleted = wasCompleted;
            IsX2Mode = isX2Mode;
            AreDailyRewardsMoves = areDailyRewardsMoves;
            IsFirstTry = isFirstTry;
        }
    }
}
