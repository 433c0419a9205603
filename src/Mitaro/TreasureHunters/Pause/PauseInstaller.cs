/*
 * Binds PauseController as a single instance under its interfaces, and binds PauseView as a single
 * prefab instance. It also binds the three pause signals with their triggers, which
 * PauseController receives through its constructor.
 */
using Pause.Signals;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Pause
{
    public class PauseInstaller : MonoInstaller
    {
        [SerializeField] private PauseView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<PauseController>();
            Container.Bind<PauseView>().ToSinglePrefab(_view.gameObject);
            
            Container.BindSignal<OnApplicationPausedSignal>();
            Container.BindTrigger<OnApplicationPausedSignal.Trigger>();

            Container.BindSignal<OnApplicationUnpausedSignal>();
            Container.BindTrigger<OnApplicationUnpausedSignal.Trigger>();
            
            Container.BindSignal<OnDataUpdatedAfterSignal>();
            Container.BindTrigger<OnDataUpdatedAfterSignal.Trigger>();
        }
    }
}
