/*
 * Declares the slot click signal in the container it installs into, so that slots can inject and
 * fire it.
 */
using Zenject;
namespace Windows.ScratchLottery.Slots
{
    public class SlotsInstaller : Installer<SlotsInstaller>
    {
        public override void InstallBindings()
        {
            Container.DeclareSignal<SlotHasBeenClicked>();
        }
    }
}
