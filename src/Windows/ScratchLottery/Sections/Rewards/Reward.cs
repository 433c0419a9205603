/*
 * Fills reward slots from a list of rewards in order, and shows the second slot and the plus sign
 * only when there is more than one reward.
 */
using System.Collections.Generic;
using Rewards;
using Utils;
using UnityEngine;
using Zenject;
namespace Windows.ScratchLottery.Sections.Rewards
{
    public class Reward : MonoBeh
    {
        [SerializeField] private GameObject _plus;
        [SerializeField] private List<RewardSlot> _slots = new List<RewardSlot>();

        public void SetReward(List<IReward> rewards)
        {
            int i = 0;
            foreach (var reward in rewards)
            {
                _slots[i].SetReward(reward);
                i++;
            }
            // With one reward, i is 1 at this point, so the second slot is hidden; with an empty
            // list neither branch runs and visibility is left as it was.
            if (rewards.Count == 1)
            {
                _slots[i].gameObject.SetActive(false);
                _plus.SetActive(false);
            }
            else if (rewards.Count > 1)
            {
                _slots[1].gameObject.SetActive(true);
                _plus.SetActive(true);
            }
        }
    }
}
