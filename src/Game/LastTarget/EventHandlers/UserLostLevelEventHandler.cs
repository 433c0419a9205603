/*
 * Reports a last-target analytics event with reason Lose when the level is lost, attaching the
 * player's remaining single-bonus count. Nothing is sent unless the controller's trigger flag is
 * set.
 */
using Analytics.Main;
using Bonuses;
using Game.Task.Events;
using JetBrains.Annotations;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget.EventHandlers
{
    public class UserLostLevelEventHandler : IEventHandler<UserLostLevel>
    {
        public UserLostLevelEventHandler([NotNull] ILastTargetController lastTargetController,
                                         [NotNull] IMainAnalyticsController mainAnalyticsController,
                                         [NotNull] IBonusesController bonusesController)
        {
            _lastTargetController = lastTargetController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusesController = bonusesController;
        }

        public void Handle(UserLostLevel eventMessage)
        {
            // Losses before the last-target screen has ever been shown send no event, because the
            // flag is only raised when the screen is triggered.
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Lose,
                                                                       _bonusesController.GetBonusCount(BonusType.Single));
            }
        }

        [NotNull]
        private readonly ILastTargetController _lastTargetController;

        [NotNull]
        private readonly IMainAnalyticsController _mainAnalyticsController;

        [NotNull]
        private readonly IBonusesController _bonusesController;
    }
}
