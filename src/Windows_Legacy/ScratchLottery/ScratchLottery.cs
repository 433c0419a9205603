/*
 * Holds the scratch lottery window's three states and four slot types, each numbered 0 upward in
 * order.
 */
namespace Windows_Legacy.ScratchLottery
{
    public enum ScratchLotteryWindowState
    {
        Waiting,
        Choosing,
        RewardAnimation
    }

    public enum SlotType
    {
        Pickaxe,
        Thunder,
        Typhoon,
        Any,
    }
}
