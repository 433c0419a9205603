/*
 * Persisted scratch lottery state: whether a round is in progress, the ticket count, and the slots
 * opened so far, with each opened slot recorded as a type and an index.
 */
using System;
using System.Collections.Generic;
using Map;

namespace Windows.ScratchLottery
{
    [JsonField]
    [CryptedData("CRYPT_KEY_PLACEHOLDER", "CRYPT_SALT_PLACEHOLDER")]
    public class ScratchLotteryData : IPlayerPrefsData
    {
        [JsonField] public bool IsInProcess;
        
        /// <summary>
        /// Holds the ticket count only in encoded form; the Tickets property encodes it on every
        /// write, and decodes and parses it on every read.
        /// </summary>
        private string _tickets;

        public ScratchLotteryData()
        {
            // A fresh instance starts with one ticket.
            Tickets = 1;
        }

        [JsonField]
        public int Tickets
        {
            get => int.Parse(B64X.Decode(_tickets));
            set => _tickets = B64X.Encode(value.ToString());
        }

        [JsonField]
        public List<ScratchLotterySlotData> OpenedSlots = new List<ScratchLotterySlotData>();
    }

    public class ScratchLotterySlotData : IPlayerPrefsData
    {
        [JsonField] public SlotType SlotType;
        [JsonField] public int Index;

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
