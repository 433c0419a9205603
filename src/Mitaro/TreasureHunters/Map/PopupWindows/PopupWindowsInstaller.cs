/*
 * Binds one shared PopupWindowsStarter, also under each interface it implements.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Map.PopupWindows
{
    public class PopupWindowsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<PopupWindowsStarter>().ToSingle();
            Container.BindAllInterfacesToSingle<PopupWindowsStarter>();
        }
    }
}
