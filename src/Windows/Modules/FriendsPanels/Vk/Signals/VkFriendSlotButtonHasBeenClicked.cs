/*
 * Signal carrying the VkFriendSlot whose button was clicked.
 */
using Zenject;

namespace Windows.Modules.FriendsPanels.Vk.Signals
{
    public class VkFriendSlotButtonHasBeenClicked : Signal<VkFriendSlotButtonHasBeenClicked, VkFriendSlot>
    { }
}
