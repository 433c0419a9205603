/*
 * Reacts to OnDataUpdatedAfterUnpause in two steps. It first asks the GPG controller to attempt a
 * login again, which happens only on a first start or after an earlier successful login. It then
 * lets the achievements handler update the daily launch streak.
 */
using GPG.Achievements;
using Pause.Events;

namespace GPG.EventHandlers
{
    public class OnApplicationUnpausedEventHandler : IEventHandler<OnDataUpdatedAfterUnpause>
    {
        private IAchievementsHandler _achievementsHandler;
        private IGPGController _gpgController;

        public OnApplicationUnpausedEventHandler(IAchievementsHandler achievementsHandler, IGPGController gpgController)
        {
            _achievementsHandler = achievementsHandler;
            _gpgController = gpgController;
        }

        public void Handle(OnDataUpdatedAfterUnpause eventMessage)
        {
            _gpgController.LoginAtStartOrUnpause();
            _achievementsHandler.UserLaunchedApp();               
        }
    }
}
