/*
 * Buys products by ProductId within a TransactionContext and reports each product's prices, both
 * as floats and as strings, along with its currency code and rewards.
 */
using Models.Roots.Players.Payments;
using Purchasing.Products;

namespace Purchasing
{
	public interface IPurchaser
	{
		void BuyProduct(ProductId productId, TransactionContext transactionContext);
		float GetLocalizedPrice(ProductId productId);
		float GetLocalizedOldPrice(ProductId productId);
		string GetIcoCurrencyCode(ProductId productId);
		string GetLocalizedPriceString(ProductId productId);
		string GetLocalizedOldPriceString(ProductId productId);
		/// <summary>
		/// The type is fully qualified because a bare Rewards here would resolve to the top-level
		/// Rewards namespace.
		/// </summary>
		Purchasing.Products.Rewards GetRewards(ProductId productId);
	}
}
