/*
 * Shows one reward as a small icon looked up by reward type, next to an "x" plus count label.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Rewards;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class RewardSlot : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite _icon;

        [SerializeField]
        private TextMeshController _count;

        /// <summary>
        /// Reward types without an entry here make SetReward throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<RewardType, string> _spriteNames = new Dictionary<RewardType, string> {{RewardType.SingleBonus, "PickaxeSmall"}, {RewardType.LineBonus, "ThunderSmall"}, {RewardType.MixerBonus, "TyphoonSmall"}, {RewardType.Coins, "CoinsSmall"}};

        public void SetReward(RewardType rewardType, int count)
        {
            _icon.SetSprite(_spriteNames[rewardType]);
            // Example: 10 single bonuses show the PickaxeSmall sprite and the text "x10".
            _count.SetText("x" + count);
        }
    }
}
