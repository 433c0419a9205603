/*
 * Panel element tagged with a RewardType that writes a count into its text as plain digits, so 5
 * shows as 5. A group with no text assigned is skipped without error.
 */
using UnityEngine;

namespace Rewards_Legacy.Panel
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
