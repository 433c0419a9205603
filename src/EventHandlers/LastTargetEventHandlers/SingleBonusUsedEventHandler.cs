/*
 * Sends the last-target screen view to analytics when a single bonus is used, but only while the
 * last-target controller reports its event as triggered. The reason passed is UseItem, with the
 * value UserDataHolder.GetBonus returns for the single bonus type.
 */
using Events.GameEvents;
using Game.LastTarget;

namespace EventHandlers.LastTargetEventHandlers
{
    public class SingleBonusUsedEventHandler : IEventHandler<SingleBonusUsedEvent>
    {
        private readonly LastTargetController _lastTargetController;
        private readonly IAnalyticsController _analyticsController;
        
        public SingleBonusUsedEventHandler(LastTargetController lastTargetController, IAnalyticsController analyticsController)
        {
            _lastTargetController = lastTargetController;
            _analyticsController = analyticsController;
        }
        
        public void Handle(SingleBonusUsedEvent eventMessage)
        {
            // If the flag is off, the handler does nothing, so ordinary bonus use sends no
            // analytics.
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                _analyticsController.SendLastTargetScreenViewEvent(LastTargetReason.UseItem, UserDataHolder.GetBonus(BonusType.Single));
            }
        }
    }
}
