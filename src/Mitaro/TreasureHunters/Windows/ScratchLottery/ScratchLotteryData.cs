/*
 * Saved state of a scratch lottery round: whether a round is running, which slots are open, and
 * the ticket count, which is kept as encoded text.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Windows.ScratchLottery
{
    [JsonField(29)]
    [CryptedData("CRYPT_KEY_PLACEHOLDER", "CRYPT_SALT_PLACEHOLDER")]
    public class ScratchLotteryData : IPlayerPrefsData
    {
        [JsonField(29)] public bool IsInProcess;

        [JsonField(29)] public List<ScratchLotterySlotData> OpenedSlots = new List<ScratchLotterySlotData>();

        /// <summary>
        /// Tickets exist only as B64X-encoded text here. Every read decodes and parses, and every
        /// write encodes, so Tickets-- is a decode, parse and encode round trip.
        /// </summary>
        private string _tickets;

        [JsonField(29)]
        public int Tickets
        {
            get { return int.Parse(B64X.Decode(_tickets)); }
            set { _tickets = B64X.Encode(value.ToString()); }
        }

        public ScratchLotteryData()
        {
            // A newly created record starts with one free ticket.
            Tickets = 1;
        }
    }
}
