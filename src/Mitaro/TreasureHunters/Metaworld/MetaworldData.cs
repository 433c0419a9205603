/*
 * Holds the player's saved metaworld state: tutorial flags, completion and expiration times, the
 * levels that carry a booster, the current metaworld type and two counters. The skip-ticket and
 * free-booster counters are kept only as encoded strings in private fields, and their properties
 * encode on set and decode then parse on get.
 */
using System;
using System.Collections.Generic;

namespace Metaworld
{
    [CryptedData("CRYPT_KEY_PLACEHOLDER", "CRYPT_SALT_PLACEHOLDER")]
    [JsonField(29)]
    public class MetaworldData : IPlayerPrefsData
    {
        [JsonField(30)]
        public DateTime MetaworldCompleteTime = DateTime.UtcNow.AddYears(-1);

        [JsonField(29)]
        public bool MapTutorialCompleted;

        [JsonField(29)]
        public bool MetaworldTutorialWindowCompleted;

        [JsonField(31)]
        public DateTime MetaworldExpirationTime;

        [JsonField(31)]
        public bool IsExpirationTimerStarted;

        [JsonField(31)]
        public List<int> LevelsWithBooster = new List<int>();

        [JsonField(31)]
        public MetaworldType CurrentMetaworldType;

        [JsonField(29)]
        public int SkipLevelTickets
        {
            // Reading needs the backing string to be set first; the constructor does this, e.g.
            // FreeBoosters = 1 stores the encoded text of "1", which decodes and parses back to 1.
            get { return int.Parse(B64X.Decode(_skipLevelTickets)); }
            set { _skipLevelTickets = B64X.Encode(value.ToString()); }
        }

        [JsonField(31)]
        public int FreeBoosters
        {
            get { return int.Parse(B64X.Decode(_freeBoosters)); }
            set { _freeBoosters = B64X.Encode(value.ToString()); }
        }

        [JsonField(31)]
        public bool MetaworldV2BoosterTutorialCompleted;

        private string _freeBoosters;
        private string _skipLevelTickets;

        public MetaworldData()
        {
            SkipLevelTickets = 0;
            FreeBoosters = 1;
        }
    }
}
