/*
 * Holds a list of transaction contexts as player-prefs data, with every field marked for JSON
 * serialization.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Analytics.NorneRio;
using Mitaro.TreasureHunters.Payment;

namespace Mitaro.TreasureHunters.Analytics {
    [JsonField(ByFields.All)]
    public class TransactionContextsData: IPlayerPrefsData {
        /// <summary>
        /// Starts as an empty list, so a newly constructed instance never holds null here.
        /// </summary>
        [JsonField(ByFields.All)] [ListWithInheritors] public List<TransactionContext> Contexts = new List<TransactionContext>();
    }
}
