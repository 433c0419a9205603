/*
 * Keeps the in-memory social data container and moves it to and from PlayerPrefsSaver. ReadData
 * replaces the container with the stored one and WriteData stores it. Friends' best scores bypass
 * the container and go straight to PlayerPrefsSaver, keyed by level and season. Clean empties the
 * in-memory friends list and both stored records.
 */
using Social;
using UnityEngine;

namespace Social
{
    public class SocialDataHolder
    {
        public SocialDataContainer Container;

        /// <summary>
        /// The container starts empty, so the holder can be used before ReadData is called.
        /// </summary>
        public SocialDataHolder()
        {
            Container = new SocialDataContainer();
        }

        public void ReadData()
        {
            Container = PlayerPrefsSaver.ReadSocialDataContainer();
        }

        public void WriteData()
        {
            PlayerPrefsSaver.WriteSocialDataContainer(Container);
        }

        /// <summary>
        /// Builds one FriendsBestScore for the given level and season, with one entry per response
        /// item holding its score and ppid in response order, then passes it to storage under the
        /// same level and season.
        /// </summary>
        public void AddBestScore(ServerDataModel.BestScoreResponse response, int levelIndex, int seasonIndex)
        {
            FriendsBestScore friendsBestScore = new FriendsBestScore();
            friendsBestScore.Level = levelIndex;
            friendsBestScore.Season = seasonIndex;
            foreach (var item in response.data)
            {
                FriendsLevelInfo friendsLevelInfo = new FriendsLevelInfo();
                friendsLevelInfo.Score = item.data.score;
                friendsLevelInfo.Uid = item.ppid;
                friendsBestScore.LevelInfo.Add(friendsLevelInfo);
            }
            PlayerPrefsSaver.AddFriendsBestScore(friendsBestScore, levelIndex, seasonIndex);
        }

        public FriendsBestScore GetBestScore(int levelIndex, int seasonIndex)
        {
            return PlayerPrefsSaver.GetFriendsBestScore(levelIndex, seasonIndex);
        }

        public void Clean()
        {
            Container.AppFriends.Clear();
            PlayerPrefsSaver.CleanSocialDataContainer();
            PlayerPrefsSaver.CleanFriendsBestScore();
        }
    }
}
