/*
 * Sends a last-target screen view analytics event with reason Lose when the player loses the
 * level, but only if the last-target event has been triggered. The attached number is the count of
 * Single bonuses held, read at the moment the loss event is handled.
 */
using Game_Legacy.Tasks.Events;
using Match3.Scripts.Models.Services;
using Analytics_Legacy.Main;
using Scenes.Match3.Bonuses;

namespace Game_Legacy.LastTarget.EventHandlers
{
    public class UserLostLevelEventHandler : IEventHandler<UserLostLevel>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly ILastTargetController _lastTargetController;
        private readonly global::Bonuses.IBonusesHolder _bonusesHolder;

        public UserLostLevelEventHandler(ILastTargetController lastTargetController, IMainAnalyticsController mainAnalyticsController,
            global::Bonuses.IBonusesHolder bonusesHolder)
        {
            _lastTargetController = lastTargetController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusesHolder = bonusesHolder;
        }

        public void Handle(UserLostLevel eventMessage)
        {
            if (_lastTargetController.IsLastTargetEventTriggered)
                _mainAnalyticsController.SendLastTargetScreenViewEvent(
                    LastTargetReason.Lose, _bonusesHolder.GetBonusCount(BonusId.Single));
        }
    }
}
