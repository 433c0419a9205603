/*
 * Lists the slot symbols, with Any last, and the window's three states.
 */
namespace Windows.ScratchLottery
{
	public enum SlotType
	{
		Pickaxe,
		Thunder,
		Typhoon,
		Any
	}

	public enum ScratchLotteryWindowState
	{
		Waiting,
		Choosing,
		RewardAnimation
	}
}
