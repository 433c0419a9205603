/*
 * Gives ApplicationUpdateController initialization priority -100, next to AppStartController's
 * -99, and creates the update view from the assigned prefab.
 */
using UnityEngine;
using Zenject;

namespace ApplicationUpdate
{
    public class ApplicationUpdateInstaller : MonoInstaller
    {
        [SerializeField] private ApplicationUpdateView _view;
        
        public override void InstallBindings()
        {
            ExecutionOrderInstaller.BindPriority<ApplicationUpdateController>(Container, -100);
            Container.BindAllInterfacesToSingle<ApplicationUpdateController>();
            Container.Bind<ApplicationUpdateView>().ToSinglePrefab(_view.gameObject);
        }
    }
}
