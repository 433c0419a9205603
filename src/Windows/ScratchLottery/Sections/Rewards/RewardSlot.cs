/*
 * Displays one reward as an icon and an x-prefixed count, and treats every reward as a
 * CountableReward.
 */
using System;
using Scenes.Match3.Bonuses;
using Rewards;
using TMPro;
using Utils;
using Utils.Extensions;
using UnityEngine;
using Zenject;
namespace Windows.ScratchLottery.Sections.Rewards
{
    public class RewardSlot : MonoBeh
    {
        [SerializeField] private tk2dSprite _iconSprite;
        [SerializeField] private TextMeshPro _countTextMesh;

        public void SetReward(IReward reward)
        {
            _iconSprite.SetSprite(GetSpriteName(reward));
            // The cast throws if the reward is not a CountableReward; a count of 5 gives the text
            // x5.
            _countTextMesh.text = "x" + ((CountableReward) reward).Count;
        }

        private static string GetSpriteName(IReward reward)
        {
            switch (reward.RewardId)
            {
                case RewardId.Coins: return "CoinsSmall";
            }
            // Any reward other than coins is read as a bonus whose id is the first parameter;
            // Single, Line and Mixer have icons, and any other bonus id throws below.
            var bonus = (BonusId) ((CountableReward) reward).Params[0];
            switch (bonus)
            {
                case BonusId.Single: return "booster_single_small";
                case BonusId.Line: return "booster_line_small";
                case BonusId.Mixer: return "booster_mixer_small";
            }
            throw new Exception("cant find implementation for {0}".FormatString(bonus));
        }
    }
}
