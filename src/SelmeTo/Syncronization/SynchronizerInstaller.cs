/*
 * Binds the synchronizer as a single instance under its interfaces so that Zenject calls its
 * Initialize, and declares the signal it fires when a sync ends.
 */
using Zenject;

namespace SelmeTo.Syncronization
{
    public class SynchronizerInstaller : Installer<SynchronizerInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<Synchronizer>().AsSingle();
            Container.DeclareSignal<SyncProcessHasBeenFinished>();
        }
    }
}
