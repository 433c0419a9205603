/*
 * Holds the slot combination and the rewards for one row of the scratch lottery scroll, as read by
 * Section.Setup.
 */
using Windows.ScratchLottery.Sections.Combinations;
using Windows.ScratchLottery.Sections.Rewards;
using System.Collections.Generic;
using Rewards;
using Windows.ScratchLottery.Slots;
namespace Windows.ScratchLottery.Sections
{
    public class SectionData
    {
        /// <summary>
        /// The list reference is stored as passed and must hold at least as many types as the row
        /// has combination slots.
        /// </summary>
        public readonly List<SlotType> Combination;
        public readonly List<IReward> Rewards;
        
        public SectionData(List<SlotType> combination, List<IReward> rewards)
        {
            Combination = combination;
            Rewards = rewards;
        }
    }
}
