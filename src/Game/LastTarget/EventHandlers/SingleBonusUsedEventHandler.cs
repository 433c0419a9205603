/*
 * Reports a last-target analytics event with reason UseItem when a single bonus is used, attaching
 * the number of single bonuses the player still holds. Nothing is sent unless the controller's
 * trigger flag is set.
 */
using Analytics.Main;
using Bonuses;
using Game.Bonuses.Events;
using JetBrains.Annotations;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget.EventHandlers
{
    public class SingleBonusUsedEventHandler : IEventHandler<SingleBonusUsedEvent>
    {
        public SingleBonusUsedEventHandler([NotNull] ILastTargetController lastTargetController,
                                           [NotNull] IMainAnalyticsController mainAnalyticsController,
                                           [NotNull] IBonusesController bonusesController)
        {
            _lastTargetController = lastTargetController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusesController = bonusesController;
        }

        public void Handle(SingleBonusUsedEvent eventMessage)
        {
            // LastTargetController sets this flag only in CalculateLastTarget and never clears it
            // itself, so once the screen has been shown, every later single-bonus use is reported.
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.UseItem,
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
