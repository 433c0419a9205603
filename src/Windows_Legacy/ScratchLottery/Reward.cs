/*
 * Fills one row's reward area: each reward goes to the next slot in dictionary enumeration order,
 * and a single reward hides the following slot and the plus sign.
 */
using System.Collections.Generic;
using Rewards_Legacy;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public class Reward : MonoBehaviour
    {
        [SerializeField]
        private GameObject _plus;
        [SerializeField]
        private List<RewardSlot> _slots = new List<RewardSlot>();

        public void SetReward(Dictionary<RewardType, int> rewards)
        {
            var idx = 0;
            foreach (var reward in rewards)
            {
                _slots[idx].SetReward(reward.Key, reward.Value);
                idx++;
            }

            // Here idx equals 1, so slot 1 is the one hidden.
            if (rewards.Count == 1)
            {
                _slots[idx].gameObject.SetActive(false);
                _plus.SetActive(false);
            }
        }
    }
}
