/*
 * On a lost level, this sends a last-target screen-view analytics event with reason Lose, but only
 * if the last-target controller reports that its event was already triggered; otherwise it does
 * nothing.
 */
using JetBrains.Annotations;
using Game.LastTarget;
using Analytics.Main;

namespace EventHandlers.GameEventHandlers
{
    public class LevelIsLostHandler : IEventHandler<Events.GameEvents.LevelIsLost>
    {
        private readonly IAnalyticsController _analyticsController;

        private readonly LastTargetController _lastTargetController;

        public LevelIsLostHandler(LastTargetController lastTargetController, IAnalyticsController analyticsController)
        {
            _lastTargetController = lastTargetController;
            _analyticsController = analyticsController;
        }

        public void Handle(Events.GameEvents.LevelIsLost eventMessage)
        {
            if (_lastTargetController.IsLastTargetEventTriggered)
            {
                // The Single bonus value is read from UserDataHolder at the moment of the loss and
                // sent with the event.
                _analyticsController.SendLastTargetScreenViewEvent(LastTargetReason.Lose,
                    UserDataHolder.GetBonus(BonusType.Single));
            }
        }
    }
}
