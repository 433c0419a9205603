/*
 * Shows the count with an x prefix; for example, 3 becomes x3.
 */
using UnityEngine;

namespace Rewards.Panel
{
	public class BonusRewardGroup : BaseRewardGroup
	{
		public override void SetCount(int count)
		{
			_count.SetText("x" + count);
		}
	}
}
