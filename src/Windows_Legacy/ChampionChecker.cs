/*
 * Decides whether a logged-in player leads the friends' cached best scores for a level, using the
 * level's third-star score as the player's score. Not being logged in, or a threshold of zero or
 * below, gives false. Otherwise any cached friend score strictly above the threshold gives false.
 */
using SelmeTo.BestScores.Data;
using Match3.Models.Seasons.Levels;
using Social_Legacy;
using WebApi.Match3.Client;

namespace Windows_Legacy
{
    public class ChampionChecker
    {
        private readonly ISocialController _socialController;
        private readonly Legacy.ILevelLoader _levelLoader;
        
        public ChampionChecker(ISocialController socialController, Legacy.ILevelLoader levelLoader)
        {
            _socialController = socialController;
            _levelLoader = levelLoader;
        }

        public bool IsChampion(int seasonNumber, int levelNumber, Legacy.LevelType levelType)
        {
            if (!_socialController.IsLogined())
            {
                return false;
            }

            var levelData = _levelLoader.GetLevel(seasonNumber, levelNumber, levelType);
            int playerScore = levelData.Stars.ThirdStarScore;
            int bestFriendsScore = 0;

            // bestFriendsScore is zero here, so a threshold of zero or below returns false at this
            // point.
            if (playerScore <= bestFriendsScore)
            {
                return false;
            }
            
            var cachedFriendsScores = _socialController.GetFriendsBestScoreCache(seasonNumber, levelNumber);
            // Starts as true, so a missing cache counts as champion. A tie with a friend also
            // counts, because only a strictly higher score clears the flag.
            bool isChampion = true;
            
            if (cachedFriendsScores != null)
            {
                foreach (var scoreData in cachedFriendsScores.BestScores)
                {
                    if (scoreData != null && scoreData.Score > playerScore)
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
