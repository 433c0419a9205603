/*
 * Shows the count with an x prefix, so 3 becomes x3.
 */
using UnityEngine;

namespace Rewards_Legacy.Panel
{
    public class BonusRewardGroup : BaseRewardGroup
    {
        public override void SetCount(int count)
        {
            _count.SetText($"x{count}");
        }
    }
}
