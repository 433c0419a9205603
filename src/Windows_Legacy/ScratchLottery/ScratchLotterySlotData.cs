/*
 * Saved record of one opened cell: the slot type it showed and its position in the window's slot
 * list.
 */
using LegacyPlayerPrefs;

namespace Windows_Legacy.ScratchLottery
{
    public class ScratchLotterySlotData : IPlayerPrefsData
    {
        [JsonField(29)]
        public SlotType SlotType;

        [JsonField(29)]
        public int Index;

        /// <summary>
        /// Leaves the defaults: Pickaxe, the first enum member, and index 0.
        /// </summary>
        public ScratchLotterySlotData()
        {
            
        }
        
        public ScratchLotterySlotData(SlotType slotType, int index)
        {
            SlotType = slotType;
            Index = index;
        }
    }
}
