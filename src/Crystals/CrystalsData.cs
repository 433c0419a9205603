/*
 * Stores the crystal count as a B64X-encoded string, decoding it on every read and encoding it on
 * every write; the constructor stores zero.
 */
namespace Crystals
{
    [CryptedData("SCRAMBLE_KEY_PLACEHOLDER", "ENCRYPTION_KEY_PLACEHOLDER")]
    [JsonField(31)]
    public class CrystalsData : IPlayerPrefsData
    {
        private string _crystals;
        public CrystalsData()
        {
            Crystals = 0;
        }

        [JsonField(31)]
        public int Crystals
        {
            get
            {
                return int.Parse(B64X.Decode(_crystals));
            }
            set
            {
                _crystals = B64X.Encode(value.ToString());
            }
        }
    }
}
