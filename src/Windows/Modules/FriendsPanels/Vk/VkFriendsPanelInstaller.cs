/*
 * Declares the Vk slot click signal in this container, so slots and sections there can inject it.
 */
using Windows.Modules.FriendsPanels.Vk.Signals;
using Zenject;

namespace Windows.Modules.FriendsPanels.Vk
{
    public class VkFriendsPanelInstaller : Installer<VkFriendsPanelInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<VkFriendSlotButtonHasBeenClicked>();
        }
    }
}
