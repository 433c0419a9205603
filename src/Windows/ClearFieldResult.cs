/*
 * Clear-field results; None is last, so default zero means UserBoughtClearField.
 */
namespace Windows
{
	public enum ClearFieldResult
	{
		UserBoughtClearField,
		UserCancelledPurchase,
		None
	}
}
