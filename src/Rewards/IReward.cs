/*
 * A reward exposes only its RewardId, which is read-only.
 */
namespace Rewards
{
	public interface IReward
	{
		RewardId RewardId { get; }
	}
}
