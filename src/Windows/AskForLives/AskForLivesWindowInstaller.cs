/*
 * Sets up the AskForLives window sub-container. After the base bindings it adds the section
 * factory and the bindings for both friends panels, so whichever network section the factory loads
 * can resolve its panel signals.
 */
using Windows.AskForLives.Sections;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Vk;
using Zenject;

namespace Windows.AskForLives
{
    public class AskForLivesWindowInstaller : WindowInstaller<AskForLivesWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.AskForLives;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            SectionsInstaller.Install(subContainer);
            VkFriendsPanelInstaller.Install(subContainer);
            FbFriendsPanelInstaller.Install(subContainer);
        }
    }
}
