/*
 * Empty message published when the settings button is pressed.
 */
namespace SceneControlsPanel.Events
{
	public class SettingsButtonClickEvent
	{

	}
}
