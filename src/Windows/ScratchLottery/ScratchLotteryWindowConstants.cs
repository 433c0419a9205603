/*
 * Builds a fixed table of scratch lottery combinations, each pairing a three-slot pattern with its
 * list of rewards. The static constructor runs once, before the class is first used. It fills a
 * local list with seven entries and assigns that list to CombinationsData as its last step.
 */
using System.Collections.Generic;
using Rewards;
using Scenes.Match3.Bonuses;
using Windows.ScratchLottery.Sections;
using Windows.ScratchLottery.Slots;

namespace Windows.ScratchLottery
{
    public static class ScratchLotteryWindowConstants
    {
        /// <summary>
        /// Being readonly, the field can be assigned only in the static constructor, but the list's
        /// contents can still be changed through List methods.
        /// </summary>
        public static readonly List<SectionData> CombinationsData;

        static ScratchLotteryWindowConstants()
        {
            List<SectionData> datasList = new List<SectionData>();

            // A mixed set of one Pickaxe, one Thunder and one Typhoon pays 25 coins and nothing
            // else.
            datasList.Add(new SectionData
            (
                new List<SlotType>() {SlotType.Pickaxe, SlotType.Thunder, SlotType.Typhoon},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25)
                }
            ));

            // A pair plus an Any slot pays 25 coins and one bonus that matches the pair: Pickaxe
            // gives Single, Thunder gives Line and Typhoon gives Mixer.
            datasList.Add(new SectionData(new List<SlotType>() {SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Any},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25),
                    new CountableReward(RewardId.Bonuses, 1, BonusId.Single)
                }
            ));

            datasList.Add(new SectionData(new List<SlotType>() {SlotType.Thunder, SlotType.Thunder, SlotType.Any},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25),
                    new CountableReward(RewardId.Bonuses, 1, BonusId.Line)
                }
            ));

            datasList.Add(new SectionData(new List<SlotType>() {SlotType.Typhoon, SlotType.Typhoon, SlotType.Any},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25),
                    new CountableReward(RewardId.Bonuses, 1, BonusId.Mixer)
                }
            ));


            // Triples come after the pairs in the list and pay the same 25 coins but ten bonuses
            // of the matching kind; for example, three Pickaxes give 25 coins and 10 Single
            // bonuses.
            datasList.Add(new SectionData(new List<SlotType>() {SlotType.Pickaxe, SlotType.Pickaxe, SlotType.Pickaxe},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25),
                    new CountableReward(RewardId.Bonuses, 10, BonusId.Single),
                }
            ));

            datasList.Add(new SectionData(new List<SlotType>() {SlotType.Thunder, SlotType.Thunder, SlotType.Thunder},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25),
                    new CountableReward(RewardId.Bonuses, 10, BonusId.Line),
                }
            ));

            datasList.Add(new SectionData(new List<SlotType>() {SlotType.Typhoon, SlotType.Typhoon, SlotType.Typhoon},
                new List<IReward>()
                {
                    new CountableReward(RewardId.Coins, 25),
                    new CountableReward(RewardId.Bonuses, 10, BonusId.Mixer),
                }
            ));

            CombinationsData = datasList;
        }
    }
}
