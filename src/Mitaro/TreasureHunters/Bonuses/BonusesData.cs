/*
 * Serializable bonus store holding a migration flag and a count per bonus type, marked for JSON
 * storage with encryption.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters;

namespace Mitaro.TreasureHunters.Bonuses
{
    [JsonField]
    [CryptedData("YOUR_CRYPT_KEY", "YOUR_CRYPT_SALT")]
    public class BonusesData : IPlayerPrefsData
    {
        [JsonField]
        public bool IsDataTransferred;
        
        [JsonField]
        public Dictionary<BonusType, BonusData> Bonuses = new Dictionary<BonusType, BonusData>();
        
        public class BonusData : IPlayerPrefsData
        {
            /// <summary>
            /// The count lives only in encoded form. Every read of Count decodes and parses it,
            /// every write encodes it, and both constructors set it, so it is never null.
            /// </summary>
            private string _count;
            
            public BonusData()
            {
                Count = 0;
            }
            
            public BonusData(int count)
            {
                Count = count;
            }

            [JsonField]
            public int Count
            {
                get => int.Parse(B64X.Decode(_count));
                set => _count = B64X.Encode(value.ToString());
            }
        }
    }
}
