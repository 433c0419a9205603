/*
 * Event published when the coin store closes, carrying whether a purchase was started there and
 * the reason it was opened.
 */
using Payment;

namespace Windows_Legacy.Bank.Events
{
    public class UserClosedBankWindow : IEvent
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
