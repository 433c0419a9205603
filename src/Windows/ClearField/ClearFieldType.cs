/*
 * Lists clear-field types and outcomes; default(ClearFieldResult) is UserBoughtClearField, not
 * None.
 */
namespace Windows.ClearField
{
	public enum ClearFieldType
	{
		Bombs,
		Cats,
		Owls,
		Sands,
		Dragon
	}

	public enum ClearFieldResult
	{
		UserBoughtClearField,
		UserCancelledPurchase,
		None
	}
}
