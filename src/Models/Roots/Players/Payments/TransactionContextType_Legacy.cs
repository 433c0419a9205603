/*
 * Three transaction contexts numbered 0 to 2, with Default as the zero value.
 */
namespace Models.Roots.Players.Payments
{
	public enum TransactionContextType_Legacy
	{
		Default,
		Offers,
		Bonuses
	}
}
