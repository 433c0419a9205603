/*
 * Records every ItemsSwapped event in the replay saver as a SwapAction, keeping the two items'
 * coords as read when the event is handled.
 */
using Mitaro.TreasureHunters.Game.Field.Events;

namespace Mitaro.TreasureHunters.Game.Replay.EventHandlers
{
    public class AddSwapAction : IEventHandler<ItemsSwapped>
    {
        private readonly IReplaySaver _replaySaver;

        public AddSwapAction(IReplaySaver replaySaver)
        {
            _replaySaver = replaySaver;
        }

        public void Handle(ItemsSwapped eventMessage)
        {
            _replaySaver.AddAction(new SwapAction(eventMessage.FirstItem.Coords, eventMessage.SecondItem.Coords));
        }
    }
}
