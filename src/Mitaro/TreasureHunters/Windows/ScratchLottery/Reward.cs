/*
 * Displays the rewards of one combination row in its slots, hiding the second slot and the plus
 * sign when the row has only one reward.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Rewards;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class Reward : MonoBehaviour
    {
        [SerializeField]
        private GameObject _plus;

        [SerializeField]
        private List<RewardSlot> _slots = new List<RewardSlot>();

        public void SetReward(Dictionary<RewardType, int> rewards)
        {
            // Entries fill the slots in the dictionary's enumeration order. _slots needs at least
            // as many entries as there are rewards, and at least two for a single reward, because
            // index 1 is then hidden.
            int i = 0;
            foreach (var reward in rewards)
            {
                _slots[i].SetReward(reward.Key, reward.Value);
                i++;
            }

            if (rewards.Count == 1)
            {
                _slots[i].gameObject.SetActive(false);
                _plus.SetActive(false);
            }
        }
    }
}
