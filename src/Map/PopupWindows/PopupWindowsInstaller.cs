using Zenject;

namespace Map.PopupWindows
{
    /// <summary>
    /// Binds PopupWindowsStarter as one single instance under its type and its interfaces.
    /// </summary>
    public class PopupWindowsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<PopupWindowsStarter>().ToSingle();
            Container.BindAllInterfacesToSingle<PopupWindowsStarter>();
        }
    }
}
