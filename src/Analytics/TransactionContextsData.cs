/*
 * PlayerPrefs data that holds transaction contexts. The list starts empty, so the first add works
 * on a fresh save.
 */
using Payment;
using System.Collections.Generic;

namespace Analytics
{
    [JsonField(34)]
    public class TransactionContextsData : IPlayerPrefsData
    {
        [ListWithInheritors]
        [JsonField(34)]
        public List<TransactionContext> Contexts = new List<TransactionContext>();
    }
}
