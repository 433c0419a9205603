/*
 * Reasons top panels are shown, with Bonuses as 0 and the default.
 */
namespace Scenes.Modules.TopPanels
{
	public enum ShowReason
	{
		Bonuses,
		Windows,
		Initialization
	}
}
