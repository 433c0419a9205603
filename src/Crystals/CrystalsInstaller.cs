/*
 * Registers the crystals controller under all its interfaces, one shared holder for the saved
 * crystal data, and the changed signal with its trigger.
 */
using global::Crystals.Signals;

namespace Crystals
{
    using Zenject.Commands;

    public class CrystalsInstaller : Zenject.MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<CrystalsController>();
            Container.Bind<PlayerPrefsDataHolder<CrystalsData>>().ToSingle();
            Container.BindSignal<CrystalsChangedSignal>();
            Container.BindTrigger<CrystalsChangedSignal.Trigger>();
        }
    }
}
