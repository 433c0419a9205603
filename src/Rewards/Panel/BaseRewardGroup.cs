/*
 * Reward display tagged with a RewardType; shows the plain count, or nothing when no text is
 * assigned.
 */
using UnityEngine;

namespace Rewards.Panel
{
	public class BaseRewardGroup : MonoBehaviour
	{
		public RewardType RewardType;
		
		[SerializeField] protected TextMeshController _count;

		public virtual void SetCount(int count)
		{
			if (_count != null)
			{
				_count.SetText(count.ToString());
			}
		}
	}
}
