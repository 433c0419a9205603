/*
 * Persists a scratch lottery in progress: whether one is running and which slots were opened, each
 * recorded by slot type and index.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Windows.ScratchLottery.Slots;

namespace Models.Roots.Players.Other
{
    public class ScratchLotterySlot
    {
        /// <summary>
        /// Needed so JSON deserialization can create slots before setting their fields.
        /// </summary>
        public ScratchLotterySlot()
        {
        }

        public ScratchLotterySlot(SlotType slotType, int index)
        {
            this.SlotType = slotType;
            this.Index = index;
        }

        #region Json

        [JsonProperty("slot_type")]
        public SlotType SlotType;

        [JsonProperty("index")]
        public int Index;

        #endregion
    }


    public class ScratchLotteryModel : ModelNode
    {
        #region Json

        [JsonProperty("is_in_process")]
        public bool IsInProcess;

        [JsonProperty("opened_slots")]
        public List<ScratchLotterySlot> OpenedSlots = new List<ScratchLotterySlot>();

        #endregion
    }
}
