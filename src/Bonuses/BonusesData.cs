/*
 * Persistent bonus record holding a one-time transfer flag and a per-type count table. Each count
 * is held in memory in B64X-encoded form.
 */
using System;
using System.Collections.Generic;
using JsonObject;

namespace Bonuses
{
    [CryptedData("YOUR_DATA_KEY", "YOUR_DATA_SALT")]
    [JsonField]
    public class BonusesData : IPlayerPrefsData
    {
        [JsonField]
        public bool IsDataTransferred;

        [JsonField]
        public Dictionary<BonusType, BonusData> Bonuses = new Dictionary<BonusType, BonusData>();

        public class BonusData : IPlayerPrefsData
        {
            private string _count;

            /// <summary>
            /// Sets Count so that _count holds an encoded value before anything reads it.
            /// </summary>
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
                // Reading decodes the stored text and parses it as a number; writing encodes the
                // number's string form.
                get { return Int32.Parse(B64X.Decode(_count)); }
                set { _count = B64X.Encode(value.ToString()); }
            }
        }
    }
}
