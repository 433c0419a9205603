/*
 * One opened slot of a running round, saved so that a reopened window can restore it; Index is the
 * slot's position in the window's slot list.
 */
namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    public class ScratchLotterySlotData : IPlayerPrefsData
    {
        [JsonField(29)] public SlotType SlotType;
        [JsonField(29)] public int      Index;

        public ScratchLotterySlotData()
        {
        }

        public ScratchLotterySlotData(SlotType slotType, int index)
        {
            SlotType = slotType;
            Index    = index;
        }
    }
}
