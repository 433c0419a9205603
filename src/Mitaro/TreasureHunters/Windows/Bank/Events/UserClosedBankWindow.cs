/*
 * Event BankWindow publishes on close, telling subscribers whether a purchase was started and
 * which transaction reason opened the bank.
 */
using Mitaro.TreasureHunters.Payment;

namespace Mitaro.TreasureHunters.Windows.Bank.Events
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
