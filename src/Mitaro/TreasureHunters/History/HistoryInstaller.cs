/*
 * Binds HistoryController under all its interfaces, one shared HistoryModel, and
 * CreateActionSignal with its Trigger, which CreateAction fires and HistoryController listens to.
 */
using Mitaro.TreasureHunters.History.Signals;
using Zenject;

namespace Mitaro.TreasureHunters.History
{
    public class HistoryInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<HistoryController>();
            Container.Bind<HistoryModel>().ToSingle();

            Container.BindSignal<CreateActionSignal>();
            Container.BindTrigger<CreateActionSignal.Trigger>();
        }
    }
}
