/*
 * Implements IAchievementsHandler with empty bodies. Every game event passed to it is accepted and
 * dropped: nothing is counted, stored, written or sent. Bound in place of GPGAchievementsHandler,
 * it lets gameplay, social and coin code keep calling the handler while achievements have no
 * effect at all.
 */
namespace GPG.Achievements.Mock
{
    public class MockAchievementsHandler : IAchievementsHandler
    {
        public MockAchievementsHandler()
        {
        }

        public void ItemDestroyed(Game.BaseItem item)
        {
        }

        public void CheckSeasons()
        {
        }

        public void UserLaunchedLevel()
        {           
        }

        public void UserWonLevel()
        {           
        }

        public void UserSentInvite(int count)
        {           
        }

        public void UserSentAppRequest(int count)
        {
        }

        public void UserSentPostWall()
        {           
        }

        public void CheckFriends()
        {           
        }

        public void MailReceived()
        {           
        }

        public void UserSpentCoins(int count)
        {           
        }

        public void CheckCoins()
        {           
        }

        public void VideoWatched()
        {            
        }

        public void UserLaunchedApp()
        {           
        }
    }
}
