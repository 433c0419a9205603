/*
 * Declares the season slot click signal in the container it installs into, so that season slots
 * can inject and fire it.
 */
using Zenject;
using Windows.SeasonsList.Slots.Signals;

namespace Windows.SeasonsList.Slots
{
    public class SeasonSlotsInstaller : Installer<SeasonSlotsInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<SlotHasBeenClicked>();
        }
    }
}
