/*
 * Scratch lottery window states: Waiting (0), Choosing (1) and RewardAnimation (2).
 */
namespace Windows.ScratchLottery
{
	public enum State
	{
			Waiting,
			Choosing,
			RewardAnimation
	}
}
