/// <summary>
/// Tracks a quest with three counted tasks: ten levels finished, a social login and three friends
/// in the game. Completion needs the levels and the login, plus either the friends target or the
/// wall-post flag.
/// </summary>
public class QuestProgressData
{
    public const int LEVELS_TARGET = 10;
    public const int FRIENDS_TARGET = 3;

    public int LevelsComplete = 0;
    public bool IsSocialLogged = false;
    public int FriendsInGame = 0;
    public bool IsRewardTook = false;
    public bool IsOkPostWallComplete = false;

    public bool IsLevelsComplete { get { return LevelsComplete >= LEVELS_TARGET; } }
    public bool IsFriendsInGameComplete { get { return FriendsInGame >= FRIENDS_TARGET; } }
    public bool IsSocialLoggedComplete { get { return IsSocialLogged; } }
    public bool IsCompleted { get { return IsLevelsComplete && IsSocialLoggedComplete && (IsFriendsInGameComplete || IsOkPostWallComplete); } }

    /// <summary>
    /// Only the three tasks count here, not the wall-post flag. Levels done, logged in, two friends
    /// and a wall post give IsCompleted true with a count of 2.
    /// </summary>
    public int CountCompletedTasks
    {
        get
        {
            int count = 0;
            if (LevelsComplete >= LEVELS_TARGET) { count++; }
            if (IsSocialLogged) { count++; }
            if (FriendsInGame >= FRIENDS_TARGET) { count++; }
            return count;
        }
    }
}
