/*
 * Numbered action kinds: explicit 0 to 8, then PurchaseFail and PurchaseStart follow implicitly as
 * 9 and 10.
 */
namespace History {
	public enum ActionType {
		OpenWindow = 0,
		CloseWindow = 1,
		ButtonClick = 2,
		WinGame = 3,
		LooseGame = 4,
		PauseApplication = 5,
		UnpauseApplication = 6,
		SceneChanged = 7,
		PurchaseSuccess = 8,
		PurchaseFail,
		PurchaseStart
	}
}
