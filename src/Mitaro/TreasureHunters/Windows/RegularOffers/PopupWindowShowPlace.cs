/*
 * Show places, numbered 0 to 4 from AppStart to ButtonClick.
 */
namespace Mitaro.TreasureHunters.Windows.RegularOffers {
	public enum PopupWindowShowPlace {
		AppStart, Unpause, AfterLevel, LevelClick, ButtonClick
	}
}
