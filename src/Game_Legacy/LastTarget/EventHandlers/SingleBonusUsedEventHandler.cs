/*
 * Sends a last-target screen view analytics event with reason UseItem when a single bonus is used,
 * but only if the last-target event was triggered. The reported count is read from the bonuses
 * holder for BonusId.Single at handling time, so it shows the holder's count at that moment.
 */
using Game_Legacy.Bonuses.Events;
using Match3.Scripts.Models.Services;
using Analytics_Legacy.Main;

namespace Game_Legacy.LastTarget.EventHandlers
{
    public class SingleBonusUsedEventHandler : IEventHandler<SingleBonusUsed>
    {
        private readonly ILastTargetController _lastTargetController;
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly global::Bonuses.IBonusesHolder _bonusesHolder;

        public SingleBonusUsedEventHandler(ILastTargetController lastTargetController, IMainAnalyticsController mainAnalyticsController,
            global::Bonuses.IBonusesHolder bonusesHolder)
        {
            _lastTargetController = lastTargetController;
            _mainAnalyticsController = mainAnalyticsController;
            _bonusesHolder = bonusesHolder;
        }

        public void Handle(SingleBonusUsed eventMessage)
        {
            if (_lastTargetController.IsLastTargetEventTriggered)
                _mainAnalyticsController.SendLastTargetScreenViewEvent(LastTargetReason.UseItem, _bonusesHolder.GetBonusCount(Scenes.Match3.Bonuses.BonusId.Single));
        }
    }
}
