using PopupWindows;
using Zenject;

namespace DevTools.Menu {
    /// <summary>
    /// Binds nothing.
    /// </summary>
    public class DevToolsInstaller : MonoInstaller {
        public override void InstallBindings() {
            
        }
    }
}
