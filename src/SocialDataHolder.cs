/*
 * Holds the social data container in memory and persists it, along with friends' best scores per
 * level and season, through PlayerPrefsSaver. ReadData replaces the in-memory container with the
 * saved one, and WriteData saves the current one. Changes to Container are not stored until
 * WriteData runs.
 */
using ServerDataModel;

public class SocialDataHolder
{
    public SocialDataContainer Container;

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
    /// Turns a server best-score response into a FriendsBestScore for the given level and season.
    /// Each response item becomes one entry with its score and ppid.
    /// </summary>
    public void AddBestScore(ServerDataModel.BestScoreResponse response, int levelIndex, int seasonIndex)
    {
        FriendsBestScore friendsBestScore = new FriendsBestScore();
        friendsBestScore.Level = levelIndex;
        friendsBestScore.Season = seasonIndex;

        foreach (var item in response.data)
        {
            FriendsLevelInfo info = new FriendsLevelInfo();
            info.Score = item.data.score;
            info.Uid = item.ppid;

            friendsBestScore.LevelInfo.Add(info);
        }

        PlayerPrefsSaver.AddFriendsBestScore(friendsBestScore, levelIndex, seasonIndex);
    }

    public FriendsBestScore GetBestScore(int levelIndex, int seasonIndex)
    {
        return PlayerPrefsSaver.GetFriendsBestScore(levelIndex, seasonIndex);
    }

    /// <summary>
    /// Empties the in-memory friend list and clears both the saved container and the saved best
    /// scores.
    /// </summary>
    public void Clean()
    {
        Container.AppFriends.Clear();

        PlayerPrefsSaver.CleanSocialDataContainer();
        PlayerPrefsSaver.CleanFriendsBestScore();
    }
}
