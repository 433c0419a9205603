/*
 * Shows bonus counts with an x prefix; for example, 3 becomes "x3".
 */
namespace Mitaro.TreasureHunters.Rewards.Panel
{
	public class BonusRewardGroup : BaseRewardGroup
	{
		public override void SetCount(int count)
		{
			_count.SetText("x" + count);
		}
	}
}
