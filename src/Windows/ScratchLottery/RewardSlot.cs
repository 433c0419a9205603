/*
 * Shows one reward as an icon chosen by reward type and a count label with an x prefix, so a count
 * of 10 reads x10.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Windows.ScratchLottery
{
    public class RewardSlot : MonoBehaviour
    {
        /// <summary>
        /// Only these four reward types have sprites; any other type makes SetReward throw
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<Rewards.RewardType, string> _spriteNames = new Dictionary<Rewards.RewardType, string>
        {
            { Rewards.RewardType.SingleBonus, "PickaxeSmall" },
            { Rewards.RewardType.LineBonus, "ThunderSmall" },
            { Rewards.RewardType.MixerBonus, "TyphoonSmall" },
            { Rewards.RewardType.Coins, "CoinsSmall" }
        };

        [SerializeField]
        private tk2dSprite _icon;

        [SerializeField]
        private TextMeshController _count;

        public void SetReward(Rewards.RewardType rewardType, int count)
        {
            _icon.SetSprite(_spriteNames[rewardType]);
            _count.SetText("x" + count);
        }

    }
}
