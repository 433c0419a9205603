/*
 * Inputs for the bank window: the item and reason used in its analytics and cancellation flags,
 * and an optional callback run when it closes.
 */
using System;

namespace Windows
{
    public class BankWindowParams : BaseWindowParams
    {
        public TransactionItem TransactionItem;
        public TransactionCallReason CallReason;
        public Action Callback;

        public BankWindowParams(TransactionItem transactionItem, TransactionCallReason callReason, Action callback = null)
        {
            TransactionItem = transactionItem;
            CallReason = callReason;
            Callback = callback;
        }

    }

}
