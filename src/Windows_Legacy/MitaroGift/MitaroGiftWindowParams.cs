/*
 * Carries the reward types and amounts that the gift window displays.
 */
using System.Collections.Generic;
using Rewards;
using Windows;

namespace Windows_Legacy.MitaroGift
{
    public class MitaroGiftWindowParams : BaseWindowParams
    {
        public Dictionary<RewardType, int> Rewards;

        public MitaroGiftWindowParams(Dictionary<RewardType, int> rewards)
        {
            Rewards = rewards;
        }
    }
}
