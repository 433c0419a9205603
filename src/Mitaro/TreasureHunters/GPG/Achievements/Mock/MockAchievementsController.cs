/*
 * Implements IAchievementsController with empty bodies, so login, increment, progress and sending
 * calls all return without effect. Code that reports achievements can then run without any
 * achievement backend.
 */
namespace GPG.Achievements.Mock
{
    public class MockAchievementsController : IAchievementsController
    {
        public MockAchievementsController()
        {
        }

        public void LoginAtStartOrUnpause()
        {
        }

        public void Login(BaseLoginParams @params)
        {
        }

        public void IncrementAchievement(BaseAchievementsParams @params)
        {
        }

        public void ReportProgress(BaseAchievementsParams @params)
        {
        }

        public void StartSending()
        {           
        }
    }
}
