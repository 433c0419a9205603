/*
 * Records each PlayerUsedBonus event in the replay saver as a BonusAction with the bonus type and
 * the targeted item's coordinates.
 */
using Game.Bonuses.Events;

namespace Game.Replay.EventHandlers {
    public class AddBonusAction : IEventHandler<PlayerUsedBonus> {
        private readonly IReplaySaver _replaySaver;

        public AddBonusAction(IReplaySaver replaySaver) {
            _replaySaver = replaySaver;
        }

        public void Handle(PlayerUsedBonus eventMessage) {
            _replaySaver.AddAction(new BonusAction(eventMessage.BonusType, eventMessage.Item.Coords));
        }
    }
}
