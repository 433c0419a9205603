/*
 * Holds the transaction context a bank window reports to analytics, plus an optional action to run
 * on close.
 */
using System;
using Payment;
using Rewards;

namespace Windows.Bank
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
