/*
 * Empty message the lives panel publishes for a click it accepts.
 */
namespace TopPanels.Lives.Events {
	public class LivesPanelClickEvent {
	}
}
