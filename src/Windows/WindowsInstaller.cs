/*
 * Binds WindowsController under all its interfaces as one shared instance, and WindowsView as a
 * single instance built from the serialized view's prefab.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
    public class WindowsInstaller : MonoInstaller
    {
        [SerializeField]
        private WindowsView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<WindowsController>();
            Container.Bind<WindowsView>().ToSinglePrefab(_view.gameObject);
        }
    }
}
