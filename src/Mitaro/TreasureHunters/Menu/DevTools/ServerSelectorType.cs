/*
 * Server choices: Sync 0, AppUpdate 1, Payments 2.
 */
namespace Menu.DevTools {
	public enum ServerSelectorType {
		Sync,
		AppUpdate,
		Payments
	}
}
