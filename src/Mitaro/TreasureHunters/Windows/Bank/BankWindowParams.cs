/*
 * Holds the transaction context BankWindow uses for analytics and its close event, plus an
 * optional callback run on close.
 */
using System;
using Mitaro.TreasureHunters.Payment;

namespace Mitaro.TreasureHunters.Windows.Bank
{
    public class BankWindowParams : BaseWindowParams
    {
        public TransactionContext Context;
        public Action Callback;

        public BankWindowParams(TransactionContext context, Action callback = null)
        {
            Context = context;
            Callback = callback;
        }
    }
}
