/*
 * Panel states in order: Default 0, Executing 1, Success 2.
 */
namespace Mitaro.TreasureHunters.Windows.Mail.Panel {
	public enum MailWindowPanelState {
		Default,
		Executing,
		Success
	}
}
