/*
 * VK friend slot states, from ReadyToDo (0) through Fail (3).
 */
namespace Windows.Modules.FriendsPanels.Vk
{
	public enum VkSlotState
	{
			ReadyToDo,
			InProcess,
			Success,
			Fail
	}
}
