/*
 * Sets up the AskForMoves window sub-container. After the base bindings it adds the moves section
 * factory and the bindings for both friends panels, so the Vk or Fb moves section that the factory
 * loads can resolve its panel signals.
 */
using Windows.AskForMoves.Sections;
using Windows.AskForMoves.Sections.Sections.Fb;
using Windows.AskForMoves.Sections.Sections.Vk;
using Windows.Modules.FriendsPanels.Fb;
using Windows.Modules.FriendsPanels.Vk;
using Zenject;

namespace Windows.AskForMoves
{
    public class AskForMovesWindowInstaller : WindowInstaller<AskForMovesWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.AskForMoves;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            SectionsInstaller.Install(subContainer);
            VkFriendsPanelInstaller.Install(subContainer);
            FbFriendsPanelInstaller.Install(subContainer);
        }
    }
}
