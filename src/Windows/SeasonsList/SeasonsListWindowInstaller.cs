/*
 * Installs the seasons list window and adds the season slot click signal to the window's
 * sub-container after the base window bindings.
 */
using Zenject;
using Windows.SeasonsList.Slots;

namespace Windows.SeasonsList
{
    public class SeasonsListWindowInstaller : WindowInstaller<SeasonsListWindowInstaller>
    {
        protected override WindowId WindowId => WindowId.SeasonsList;

        protected override void BindSubContainer(DiContainer subContainer)
        {
            base.BindSubContainer(subContainer);
            
            SeasonSlotsInstaller.Install(subContainer);
        }
    }
}
