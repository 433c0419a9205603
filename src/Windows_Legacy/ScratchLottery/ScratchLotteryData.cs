/*
 * Player-prefs record for a scratch round: whether a round is running, which cells are open, and
 * the ticket count. Tickets is kept only as a B64X-encoded string in _tickets; the getter decodes
 * it and parses it as an int, and the constructor sets 1 so the getter has something to read.
 */
using System.Collections.Generic;
using LegacyPlayerPrefs;

namespace Windows_Legacy.ScratchLottery
{
    [JsonField(29)]
    [CryptedData("ENCRYPTION_KEY_PLACEHOLDER", "ENCRYPTION_SALT_PLACEHOLDER")]
    public class ScratchLotteryData : IPlayerPrefsData
    {
        [JsonField(29)]
        public bool IsInProcess;

        [JsonField(29)]
        public List<ScratchLotterySlotData> OpenedSlots = new List<ScratchLotterySlotData>();
        
        private string _tickets;

        [JsonField(29)]
        public int Tickets
        {
            get => int.Parse(B64X.Decode(_tickets));
            set => _tickets = B64X.Encode(value.ToString());
        }

        public ScratchLotteryData()
        {
            Tickets = 1;
        }
    }
}
