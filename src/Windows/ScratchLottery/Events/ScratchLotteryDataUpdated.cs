/*
 * Empty event type; its arrival alone signals that lottery data changed.
 */
namespace Windows.ScratchLottery.Events
{
    public class ScratchLotteryDataUpdated
    {
        
    }
}
