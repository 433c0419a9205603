/*
 * Refreshes the scratch lottery button each time a ScratchLotteryDataUpdated event arrives, such
 * as the one the window publishes after a round's third slot opens.
 */
using Mitaro.TreasureHunters.Windows.ScratchLottery.Events;
using Mitaro.TreasureHunters.Map;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery.EventHandlers
{
    public class UpdateScratchLotteryButton : IEventHandler<ScratchLotteryDataUpdated>
    {
        private readonly ScratchLotteryButton _button;

        public UpdateScratchLotteryButton(ScratchLotteryButton button)
        {
            _button = button;
        }

        public void Handle(ScratchLotteryDataUpdated eventMessage)
        {
            _button.UpdateState();
        }
    }
}
