/*
 * Declares one call that shows the application update button.
 */
namespace Mitaro.TreasureHunters.Menu {
    public interface IMenuController {
		void ShowApplicationUpdateButton ();
    }
}
