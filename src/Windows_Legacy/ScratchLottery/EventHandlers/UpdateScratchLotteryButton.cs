/*
 * Refreshes the scratch lottery button: each ScratchLotteryDataUpdated event makes it call
 * UpdateState on the button given to its constructor.
 */
using Map_Legacy;
using Windows_Legacy.ScratchLottery.Events;

namespace Windows_Legacy.ScratchLottery.EventHandlers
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
