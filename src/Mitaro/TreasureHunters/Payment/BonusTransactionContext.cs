/*
 * Transaction context for bonus purchases that adds a ForLastTarget flag. The parameterless
 * constructor leaves the flag false and the base fields at their defaults.
 */
namespace Mitaro.TreasureHunters.Payment
{
    public class BonusTransactionContext : TransactionContext
    {
        public bool ForLastTarget;

        public BonusTransactionContext(TransactionReason reason, int reasonItemPriceInCoins, bool forLastTarget) : base(reason, reasonItemPriceInCoins)
        {
            ForLastTarget = forLastTarget;
        }

        public BonusTransactionContext() { }
    }
}
