/*
 * Installs the InviteFriends window. On top of what the base installer binds, it adds the section
 * factory and the Vk and Fb friends panel bindings to the window's subcontainer.
 */
using Windows.InviteFriends.Sections;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Vk;
using Zenject;

namespace Windows.InviteFriends
{
    public class InviteFriendsWindowInstaller : WindowInstaller<InviteFriendsWindowInstaller> 
    {
        protected override WindowId WindowId
        {
            get { return Windows.WindowId.InviteFriends; }
        }

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);

            // Binds the invite SectionsFactory as a single instance, which builds one section
            // prefab for each SocialNetworkId.
            SectionsInstaller.Install(subContainer);
            VkFriendsPanelInstaller.Install(subContainer);
            FbFriendsPanelInstaller.Install(subContainer);
        }
    }
}
