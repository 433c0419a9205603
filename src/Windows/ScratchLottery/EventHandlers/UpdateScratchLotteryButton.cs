/*
 * Event handler that refreshes the scratch lottery button whenever a ScratchLotteryDataUpdated
 * message arrives; the message carries no data, so it only triggers UpdateState.
 */
using Map;
using Windows.ScratchLottery.Events;

namespace Windows.ScratchLottery.EventHandlers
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
