/*
 * A scene object tied to one reward type that writes a count into its optional text field.
 */
using UnityEngine;
using Rewards;

namespace Windows
{
	public class BaseRewardGroup : MonoBehaviour
	{
		public RewardType RewardType;

		[SerializeField]
		protected TextMeshController _count;

		public virtual void SetCount(int count)
		{
			if (_count != null)
			{
				_count.SetText(count.ToString());
			}
		}
	}
}
