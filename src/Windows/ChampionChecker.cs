/*
 * Decides whether the logged-in player's saved score on a level makes them champion: the score
 * must be above the current task's gold threshold and not below any cached friend score.
 */
using Social;
using Game.Score;

namespace Windows
{
    public class ChampionChecker
    {
        private readonly IScoreController _scoreController;
        private readonly ISocialController _socialController;

        public ChampionChecker(IScoreController scoreController, ISocialController socialController)
        {
            this._scoreController = scoreController;
            this._socialController = socialController;
        }

        public bool IsChampion(int season, int level, LevelType levelType)
        {
            // A player who is not logged in is never a champion.
            if (!_socialController.IsLogined())
            {
                return false;
            }

            int gold = _scoreController.TaskData.Gold;
            int score = UserDataHolder.GetScoreForLevel(season, level, levelType);

            // The score must be strictly above gold; for example, with gold 1000 a score of 1000
            // fails and a score of 1001 goes on to the friend check.
            if (score <= gold)
            {
                return false;
            }

            FriendsBestScore pastLevelFriends = _socialController.GetFriendsBestScoreCache(season, level);

            bool isChampion = true;

            // With no friend cache for the level, a score above gold is enough to be champion.
            if (pastLevelFriends != null)
            {
                foreach (var info in pastLevelFriends.LevelInfo)
                {
                    // Only a strictly higher friend score blocks the title, and null entries are
                    // skipped; for example, a score of 1500 against friends at 1200 and 1500 is
                    // champion, but a friend at 1600 is not.
                    if (info != null && info.Score > score)
                    {
                        isChampion = false;

                        break;
                    }
                }
            }
            
            return isChampion;
        }
    }
}
