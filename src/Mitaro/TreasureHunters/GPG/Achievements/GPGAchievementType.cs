/*
 * Lists the game-services achievements, one member per achievement, with fixed underlying values 0
 * through 32.
 */
using System;

namespace GPG.Achievements
{
    /// <summary>
    /// Every value is set explicitly, so reordering or inserting members leaves existing numbers
    /// unchanged and any stored or serialized number keeps naming the same achievement as long as
    /// these assignments stay as they are.
    /// </summary>
    [Serializable]
    public enum GPGAchievementType
    {
        RedTiles500 = 0,
        BlueTiles1000 = 1,
        GreenTiles2500 = 2,
        OrangeTiles4000 = 3,
        PurpleTiles6000 = 4,
        WhiteTiles8000 = 5,
        SuperLong777 = 6,
        Owls500 = 7,
        Cats200 = 8,
        Complete1Season = 9,
        Complete3Seasons = 10,
        Complete20Seasons = 11,
        WinStreak5 = 12,
        WinStreak15 = 13,
        WinStreak25 = 14,
        Send10Invites = 15,
        Send100InvitesOrWallPosts = 16,
        Friends1 = 17,
        Friends10 = 18,
        Friends25 = 19,
        Get1Mail = 20,
        Get50Mails = 21,
        Get150Mails = 22,
        Spend1000Coins = 23,
        Spend5000Coins = 24,
        Spend25000Coins = 25,
        Collect2000Coins = 26,
        Collect10000Coins = 27,
        Collect25000Coins = 28,
        AdVideo2 = 29,
        AdVideo100 = 30,
        DailyStreak7 = 31,
        /// <summary>
        /// DailyStreak32 is not present; DailyStreak30 = 32 is the highest value, so the next free
        /// number is 33.
        /// </summary>
        DailyStreak30 = 32,
	}
}
