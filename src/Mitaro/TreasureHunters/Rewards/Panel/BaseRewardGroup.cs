/*
 * Shows a reward count as plain text; the null check lets a group with no count label skip the
 * update.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Rewards.Panel
{
	public class BaseRewardGroup : MonoBehaviour
	{
		public RewardType RewardType;
		[SerializeField]
		protected TextMeshController _count;

		public virtual void SetCount(int count)
		{
			if (_count != null)
				_count.SetText(count.ToString());
		}
	}
}
