/*
 * Records every PlayerUsedBonus event in the replay saver as a BonusAction, keeping only the bonus
 * type and the used item's coords as read when the event is handled.
 */
using Mitaro.TreasureHunters.Game.Bonuses.Events;

namespace Mitaro.TreasureHunters.Game.Replay.EventHandlers
{
    public class AddBonusAction : IEventHandler<PlayerUsedBonus>
    {
        private readonly IReplaySaver _replaySaver;

        public AddBonusAction(IReplaySaver replaySaver)
        {
            _replaySaver = replaySaver;
        }

        public void Handle(PlayerUsedBonus eventMessage)
        {   
            _replaySaver.AddAction(new BonusAction(eventMessage.BonusType, eventMessage.Item.Coords));
        }
    }
}
