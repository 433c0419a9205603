/*
 * Receives gameplay and social notifications that can count towards achievements: destroyed items,
 * launched and won levels, invites, app requests, wall posts, mail, coins spent, watched videos
 * and app launches.
 */
using Game;

namespace GPG.Achievements
{
    public interface IAchievementsHandler
    {
        void ItemDestroyed(BaseItem item);

        /// <summary>
        /// The Check methods take no arguments, unlike the notifications that carry an item or a
        /// count, so whatever state they test is not passed in.
        /// </summary>
        void CheckSeasons();

        void UserLaunchedLevel();

        void UserWonLevel();

        void UserSentInvite(int count);

        void UserSentAppRequest(int count);

        void UserSentPostWall();

        void CheckFriends();

        void MailReceived();

        void CheckCoins();

        void UserSpentCoins(int count);

        void VideoWatched();

        void UserLaunchedApp();
    }
}
