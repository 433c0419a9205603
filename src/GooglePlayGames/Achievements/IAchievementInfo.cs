namespace GooglePlayGames.Achievements
{
    /// <summary>
    /// Achievement id.
    /// </summary>
    public enum AchievementId
    {
        /// <summary>
        /// Red tiles 500.
        /// </summary>
        RedTiles500,

        /// <summary>
        /// Blue tiles 1000.
        /// </summary>
        BlueTiles1000,

        /// <summary>
        /// Green tiles 2500.
        /// </summary>
        GreenTiles2500,

        /// <summary>
        /// Orange tiles 4000.
        /// </summary>
        OrangeTiles4000,

        /// <summary>
        /// Purple tiles 6000.
        /// </summary>
        PurpleTiles6000,

        /// <summary>
        /// White tiles 8000.
        /// </summary>
        WhiteTiles8000,

        /// <summary>
        /// Super long 777.
        /// </summary>
        SuperLong777,

        /// <summary>
        /// Owls 500.
        /// </summary>
        Owls500,

        /// <summary>
        /// Cats 200.
        /// </summary>
        Cats200,

        /// <summary>
        /// The complete 1 season.
        /// </summary>
        Complete1Season,

        /// <summary>
        /// The complete 3 seasons.
        /// </summary>
        Complete3Seasons,

        /// <summary>
        /// The complete 20 seasons.
        /// </summary>
        Complete20Seasons,

        /// <summary>
        /// The win streak five.
        /// </summary>
        WinStreak5,

        /// <summary>
        /// The win streak fifteen.
        /// </summary>
        WinStreak15,

        /// <summary>
        /// The win streak twenty five.
        /// </summary>
        WinStreak25,

        /// <summary>
        /// The send ten invites.
        /// </summary>
        Send10Invites,

        /// <summary>
        /// The send one hundred invites or wall posts.
        /// </summary>
        Send100InvitesOrWallPosts,

        /// <summary>
        /// The friends one.
        /// </summary>
        Friends1,

        /// <summary>
        /// The friends ten.
        /// </summary>
        Friends10,

        /// <summary>
        /// The friends twenty five.
        /// </summary>
        Friends25,

        /// <summary>
        /// The get one mail.
        /// </summary>
        Get1Mail,

        /// <summary>
        /// The get fifty mails.
        /// </summary>
        Get50Mails,

        /// <summary>
        /// The get one hundred and fifty mails.
        /// </summary>
        Get150Mails,

        /// <summary>
        /// The spend one thousand coins.
        /// </summary>
        Spend1000Coins,

        /// <summary>
        /// The spend five thousand coins.
        /// </summary>
        Spend5000Coins,

        /// <summary>
        /// The spend twenty five thousand coins.
        /// </summary>
        Spend25000Coins,

        /// <summary>
        /// The collect two thousand coins.
        /// </summary>
        Collect2000Coins,

        /// <summary>
        /// The collect ten thousand coins.
        /// </summary>
        Collect10000Coins,

        /// <summary>
        /// The collect twenty five thousand coins.
        /// </summary>
        Collect25000Coins,

        /// <summary>
        /// The ad video 2.
        /// </summary>
        AdVideo2,

        /// <summary>
        /// The ad video 100.
        /// </summary>
        AdVideo100,

        /// <summary>
        /// The daily streak seven.
        /// </summary>
        DailyStreak7,

        /// <summary>
        /// The daily streak thirty.
        /// </summary>
        DailyStreak30
    }

    /// <summary>
    /// Interface for achievement info.
    /// </summary>
    public interface IAchievementInfo
    {
        /// <summary>
        /// Gets the achievement id.
        /// </summary>
        /// <value>The identifier.</value>
        AchievementId Id { get; }
    }
}
