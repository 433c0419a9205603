/*
 * Empty marker event; the window publishes it when a round finishes.
 */
namespace Windows_Legacy.ScratchLottery.Events
{
    public class ScratchLotteryDataUpdated : IEvent
    {
    }
}
