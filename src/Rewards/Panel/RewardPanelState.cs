/*
 * Two reward panel states: Show (0, the default) and Hide (1).
 */
namespace Rewards.Panel
{
	public enum RewardPanelState
	{
			Show,
			Hide
	}
}
