/*
 * Registers WindowsController as one shared instance for every interface it implements, and
 * WindowsView as a single instance from its prefab.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows
{
    public class WindowsInstaller : MonoInstaller
    {
        [SerializeField] private WindowsView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<WindowsController>();
            Container.Bind<WindowsView>().ToSinglePrefab(_view.gameObject);
        }
    }
}
