/*
 * None is last at 2, so the default value is UserBoughtClearField, not None.
 */
namespace Mitaro.TreasureHunters.Windows.ClearField {
	public enum ClearFieldResult {
		UserBoughtClearField,
		UserCancelledPurchase,
		None
	}
}
