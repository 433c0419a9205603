/*
 * Carries the transaction context the shop opens with. The window reports it in analytics and tags
 * it with each product bought.
 */
using Models.Roots.Players.Payments;

namespace Windows.CoinsShop
{
    public class CoinsShopWindowParams : IWindowParams
    {
        #region PublicFields

        public readonly TransactionContext TransactionContext;

        #endregion

        #region PublicMethods

        public CoinsShopWindowParams(TransactionContext transactionContext)
        {
            TransactionContext = transactionContext;
        }

        #endregion
    }
}
