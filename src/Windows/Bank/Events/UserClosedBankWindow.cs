/*
 * Event sent when the bank window closes, saying whether a purchase was started and why the bank
 * was opened.
 */
using Payment;

namespace Windows.Bank.Events
{
	public class UserClosedBankWindow
	{
		public bool IsPurchased;
		public TransactionReason CallReason;

		public UserClosedBankWindow(bool isPurchased, TransactionReason callReason)
		{
			IsPurchased = isPurchased;
			CallReason = callReason;
		}
	}
}
