/*
 * Decides whether the player is champion of a level: logged in, with the stored level score above
 * TaskData.Gold, and with no cached friend score above that stored score.
 */
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.Windows
{
    public class ChampionChecker
    {
        private readonly IScoreController _scoreController;
        private readonly ISocialController _socialController;

        public ChampionChecker(IScoreController scoreController, ISocialController socialController)
        {
            _scoreController = scoreController;
            _socialController = socialController;
        }

        public bool IsChampion(int season, int level, LevelType levelType)
        {
            if (!_socialController.IsLogined())
            {
                return false;
            }

            var curScore = _scoreController.TaskData.Gold;
            var levelScore = UserDataHolder.GetScoreForLevel(season, level, levelType);
            // An equal value also fails: with 500 stored and 500 current, the result is false.
            if (levelScore <= curScore)
            {
                return false;
            }
            
            var friendsBestScoreCache = _socialController.GetFriendsBestScoreCache(season, level);
            var champion = true;
            // With no friend cache the player counts as champion.
            if (friendsBestScoreCache != null)
            {
                foreach (var curInfo in friendsBestScoreCache.LevelInfo)
                {
                    // A friend score equal to the stored one does not count against the player:
                    // with 500 stored, friends at 500 and 450 keep true, while a friend at 520
                    // makes it false.
                    if (curInfo != null && curInfo.Score > levelScore)
                    {
                        champion = false;
                        break;
                    }
                }
            }

            return champion;
        }
    }
}
