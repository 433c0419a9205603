/*
 * Window states in order: Waiting 0, Choosing 1, RewardAnimation 2.
 */
namespace Mitaro.TreasureHunters.Windows.ScratchLottery {
    public enum ScratchLotteryWindowState { Waiting, Choosing, RewardAnimation }
}
