/*
 * Task panel display modes: Count (0) or RemainingCount (1).
 */
namespace Scenes.Modules.TasksPanels
{
	public enum TaskPanelType
	{
		Count,
		RemainingCount
	}
}
