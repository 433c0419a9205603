/*
 * Installs the LivesGift window. Into its subcontainer it binds the gift section factory and the
 * Vk and Fb friends panel bindings, on top of the base installer.
 */
using Windows.LivesGift.Sections;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Vk;
using Zenject;

namespace Windows.LivesGift
{
    public class LivesGiftWindowInstaller : WindowInstaller<LivesGiftWindowInstaller> 
    {
        protected override WindowId WindowId
        {
            get { return Windows.WindowId.LivesGift; }
        }

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            SectionsInstaller.Install(subContainer);
            VkFriendsPanelInstaller.Install(subContainer);
            FbFriendsPanelInstaller.Install(subContainer);
        }
    }
}
