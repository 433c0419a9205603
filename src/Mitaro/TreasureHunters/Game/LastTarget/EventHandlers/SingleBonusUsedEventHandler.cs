/*
 * Whenever a single bonus is used, reports a last-target screen view to analytics with the
 * use-item reason and the player's current count of single bonuses.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;

namespace Mitaro.TreasureHunters.Game.LastTarget.EventHandlers
{
    public class SingleBonusUsedEventHandler : IEventHandler<SingleBonusUsedEvent>
    {
        private readonly ILastTargetController _lastTargetController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly IBonusesController _bonusesController;

        public SingleBonusUsedEventHandler(ILastTargetController lastTargetController,
            IMainAnalyticsController mainAnalyticsController,
            IBonusesController bonusesController)
        {
            _lastTargetController = lastTargetController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusesController = bonusesController;
        }

        public void Handle(SingleBonusUsedEvent eventMessage)
        {
            // Nothing is sent unless the last-target event has already been triggered, so bonus
            // use outside that situation produces no analytics event.
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.UseItem,
                    _bonusesController.GetBonusCount(BonusType.Single));
            }
        }
    }
}
