/*
 * Empty message published when exit is requested, for example by Escape.
 */
namespace SceneControlsPanel.Events
{
	public class ExitButtonClickEvent
	{
		
	}
}
