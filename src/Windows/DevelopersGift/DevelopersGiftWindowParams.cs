/*
 * Carries the gift's rewards; the window only looks for coins and unlimited-lives entries.
 */
using System.Collections.Generic;
using Rewards;

namespace Windows.DevelopersGift
{
    public class DevelopersGiftWindowParams : IWindowParams
    {
        public readonly List<IReward> Rewards;

        public DevelopersGiftWindowParams(List<IReward> rewards)
        {
            Rewards = rewards;
        }
    }
}
