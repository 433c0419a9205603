/*
 * Declares player-prefs data holding a list of transaction contexts, and a manager over
 * transaction contexts. The manager's AddContext and RemoveContext mark the shared model dirty.
 */
using System.Collections.Generic;
using LegacyPlayerPrefs;
using Purchasing.Products;

namespace Analytics_Legacy
{
    [JsonField(34)]
    public class TransactionContextsData : IPlayerPrefsData
    {
        [JsonField(34)]
        [ListWithInheritors]
        public List<Payment.TransactionContext> Contexts = new List<Payment.TransactionContext>();
    }

    public class TransactionContextsManager
    {
        public TransactionContextsManager()
        {
        }

        public void AddContext(Models.Roots.Players.Payments.TransactionContext_Legacy contextLegacy)
        {
            Models.Model.SetDirty();
        }

        public Models.Roots.Players.Payments.TransactionContext_Legacy GetContext(ProductId productId)
        {
            return null;
        }

        public void RemoveContext(ProductId productId)
        {
            Models.Roots.Players.Payments.TransactionContext_Legacy context = null;
            // Repeats GetContext until it returns null, then marks the model dirty.
            do
            {
                context = GetContext(productId);
            } while (context != null);

            Models.Model.SetDirty();
        }
    }
}
