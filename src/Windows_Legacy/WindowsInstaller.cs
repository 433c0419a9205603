/*
 * Registers WindowsManager under its interfaces, and WindowsView from a prefab resource, each as a
 * single shared instance for injection.
 */
using Zenject;

namespace Windows_Legacy
{
    public class WindowsInstaller : Installer<WindowsInstaller>
    {
        #region Publics

        public override void InstallBindings()
        {
            Container.BindInterfacesTo<WindowsManager>().AsSingle();
            Container.Bind<WindowsView>().ToSelf().FromComponentInNewPrefabResource("Common/Windows/WindowsView").AsSingle();
        }

        #endregion
    }
}
