/*
 * Shows one reward as an icon and a count label. The reward type picks a small sprite name from a
 * static map, and the count is written with an x prefix, so 25 coins read x25.
 */
using System.Collections.Generic;
using Rewards_Legacy;
using UnityEngine;

namespace Windows_Legacy.ScratchLottery
{
    public class RewardSlot : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite _icon;
        [SerializeField]
        private TextMeshController _count;

        private static Dictionary<RewardType, string> _spriteNames = new Dictionary<RewardType, string>
        {
            {RewardType.SingleBonus, "booster_single_small"},
            {RewardType.LineBonus, "booster_line_small"},
            {RewardType.MixerBonus, "booster_mixer_small"},
            {RewardType.Coins, "CoinsSmall"}
        };

        public void SetReward(RewardType rewardType, int count)
        {
            _icon.SetSprite(_spriteNames[rewardType]);
            _count.SetText("x" + count);
        }
    }
}
