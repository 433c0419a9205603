/*
 * Contract for applying one IReward, whose kind is given by its RewardId.
 */
namespace Rewards.Appliers
{
	public interface IRewardApplier
	{
		void Apply(IReward reward);
	}
}
