/*
 * Keeps a list of transaction contexts in PlayerPrefs-backed data and writes it after every add
 * and every remove.
 */
using Payment;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public class TransactionContextsController
    {
        private readonly PlayerPrefsDataHolder<TransactionContextsData> _dataHolder;

        public TransactionContextsController(PlayerPrefsDataHolder<TransactionContextsData> dataHolder)
        {
            _dataHolder = dataHolder;
        }

        public void AddContext(TransactionContext context)
        {
            _dataHolder.Data.Contexts.Add(context);
            _dataHolder.WriteData();
        }

        public TransactionContext GetContext(ShopItemType shopItemType)
        {
            // Returns the most recently added context for the type, or null when there is none.
            return _dataHolder.Data.Contexts.LastOrDefault(c => c.ShopItemType == shopItemType);
        }

        public void RemoveContext(ShopItemType shopItemType)
        {
            TransactionContext context;
            // Repeats the lookup until nothing is left, which removes every context of the type.
            // With two matches it removes both, and the third lookup returns null.
            do
            {
                context = GetContext(shopItemType);
                if (context != null)
                {
                    _dataHolder.Data.Contexts.Remove(context);
                }
            }
            while (context != null);
            // Writes even when nothing was removed.
            _dataHolder.WriteData();
        }
    }
}
