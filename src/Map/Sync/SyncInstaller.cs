/*
 * Registers the Synchronizer with execution priority -100, under all its interfaces and under its
 * own type, and binds the sync-finished signal with its trigger.
 */
using Map.Sync.Signals;
using Zenject;
using Zenject.Commands;

namespace Map.Sync {
    public class SyncInstaller : MonoInstaller {
        
        public override void InstallBindings() {
            ExecutionOrderInstaller.BindPriority<Synchronizer>(Container, -100);
            Container.BindAllInterfacesToSingle<Synchronizer>();
            Container.Bind<Synchronizer>().ToSingle();
            
            Container.BindSignal<SyncFinishedSignal>();
            Container.BindTrigger<SyncFinishedSignal.Trigger>();
        }
    }
}
