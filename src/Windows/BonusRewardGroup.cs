/*
 * Shows the count with an "x" prefix, so 3 is shown as "x3".
 */
using UnityEngine;

namespace Windows
{
	public class BonusRewardGroup : BaseRewardGroup
	{
		public override void SetCount(int count)
		{
			_count.SetText("x" + count);
		}
	}
}
