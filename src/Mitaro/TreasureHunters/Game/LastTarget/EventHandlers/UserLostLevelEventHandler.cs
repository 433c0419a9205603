/*
 * When the user loses a level, reports a last-target screen view to analytics with the lose reason
 * and the player's count of single bonuses.
 */
using Mitaro.TreasureHunters.Game.Task.Events;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;

namespace Mitaro.TreasureHunters.Game.LastTarget.EventHandlers
{
    public class UserLostLevelEventHandler : IEventHandler<UserLostLevel>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly ILastTargetController _lastTargetController;
        private readonly IBonusesController _bonusesController;

        public UserLostLevelEventHandler(ILastTargetController lastTargetController,
                                         IMainAnalyticsController mainAnalyticsController,
                                         IBonusesController bonusesController)
        {
            _lastTargetController = lastTargetController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusesController = bonusesController;
        }

        public void Handle(UserLostLevel eventMessage)
        {
            // A loss before the last-target event has been triggered sends nothing; the bonus
            // count is read at the moment of the loss.
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Lose, _bonusesController.GetBonusCount(BonusType.Single));
            }
        }
    }
}
