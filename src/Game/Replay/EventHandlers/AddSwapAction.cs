/*
 * Records each swap in the replay saver as a SwapAction holding both items' coordinates. The swap
 * is stored under ActionType.ItemClick.
 */
using Game.Field.Events;

namespace Game.Replay.EventHandlers {
    public class AddSwapAction : IEventHandler<ItemsSwapped> {
        private readonly IReplaySaver _replaySaver;

        public AddSwapAction(IReplaySaver replaySaver) {
            _replaySaver = replaySaver;
        }

        public void Handle(ItemsSwapped eventMessage) {
            _replaySaver.AddAction(new SwapAction(eventMessage.FirstItem.Coords, eventMessage.SecondItem.Coords));
        }
    }
}
