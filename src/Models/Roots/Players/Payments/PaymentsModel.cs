/*
 * Keeps the player's payment history, the pending transaction contexts for each product and a
 * running transaction id. AddContext stacks contexts, GetContext reads them back newest first, and
 * the two remove methods drop them. The payment list feeds the paying-user checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Purchasing.Products;

namespace Models.Roots.Players.Payments
{
    public class PaymentsModel : ModelNode
    {
        public List<PaymentData> GetPaymentsForLast30Days()
        {
            // Keeps payments whose time plus 30 days is still in the future: a payment 29 days old
            // is kept, one exactly 30 days old is not.
            return this.PaymentsList.Where(p => p.ConsumeDateUtc.AddDays(30) > DateTime.UtcNow).ToList();
        }

        public void AddContext(TransactionContext context)
        {
            this.TransactionContexts.Add(context);
            this.SetDirty();
        }

        public TransactionContext GetContext(ProductId productId)
        {
            return this.TransactionContexts.LastOrDefault(c => c.ProductId == productId);
        }

        public void RemoveContexts(ProductId productId)
        {
            // Repeatedly takes the newest matching context and removes it until GetContext finds
            // none, which clears every context for the product; SetDirty runs even when nothing
            // matched.
            TransactionContext context;
            do
            {
                context = this.GetContext(productId);
                if (context != null)
                {
                    this.TransactionContexts.Remove(context);
                }
            } 
            while (context != null);


            this.SetDirty();
        }

        public void RemoveLastContext(ProductId productId)
        {
            // Scans from the end so only the most recently added matching context is removed.
            for (var i = this.TransactionContexts.Count - 1; i >= 0; i--)
            {
                if (this.TransactionContexts[i].ProductId == productId)
                {
                    this.TransactionContexts.RemoveAt(i);
                    break;
                }
            }
        }

        public bool IsUserPaying => this.PayingAllTime || this.PaymentsList.Count > 0;

        public bool IsUserPaying30Days()
        {
            return this.GetPaymentsForLast30Days().Count > 0;
        }

        public int GetTransactionIdAndIncrease()
        {
            // Returns the value from before the increment: starting at 1, calls yield 1, 2, 3
            // while the stored id stays one ahead.
            this.TransactionId++;
            return this.TransactionId - 1;
        }

        #region Json

        [JsonProperty("payments_list_2")]
        public List<PaymentData> PaymentsList = new List<PaymentData>();

        [JsonProperty("paying_all_time")]
        public bool PayingAllTime;

        [JsonProperty("transaction_contexts_2")]
        public List<TransactionContext> TransactionContexts = new List<TransactionContext>();

        [JsonProperty("transaction_id")]
        public int TransactionId = 1;

        #endregion
    }
}
