/*
 * Empty event that signals a change in the saved scratch lottery data.
 */
namespace Mitaro.TreasureHunters.Windows.ScratchLottery.Events
{
    public class ScratchLotteryDataUpdated
    {
    }
}
