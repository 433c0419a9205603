/*
 * Empty message the coins panel publishes when clicked; it carries no data.
 */
namespace TopPanels.Coins.Events {
	public class CoinsPanelClickEvent {
	}
}
