using PopupWindows;
using UnityEngine;
using Zenject;

namespace DevTools.Menu {
    /// <summary>
    /// Binds the camera the developer panels draw with (the Menu scene binds its own Camera).
    /// </summary>
    public class DevToolsInstaller : MonoInstaller {
        [SerializeField] tk2dCamera _camera;

        public override void InstallBindings() {
            Container.Bind<tk2dCamera>().ToSingleInstance(_camera);
        }
    }
}
