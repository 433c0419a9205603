/*
 * Shows the reward of one prize-table row in up to two slots joined by a plus sign, filled in the
 * dictionary's enumeration order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class Reward : MonoBehaviour
    {   
        [SerializeField]
        private GameObject _plus;

        [SerializeField]
        private List<RewardSlot> _slots = new List<RewardSlot>();

        public void SetReward(Dictionary<Rewards.RewardType, int> rewards)
        {
            var groupIndex = 0;

            foreach (var pair in rewards)
            {
                _slots[groupIndex].SetReward(pair.Key, pair.Value);
                groupIndex++;
            }
            
            // With one reward, groupIndex is 1 after the loop, so the second slot and the plus
            // sign are hidden; for example, 25 coins alone shows only x25.
            if (rewards.Count == 1)
            {
                _slots[groupIndex].gameObject.SetActive(false);
                _plus.SetActive(false);
            }
        }
    }
}
