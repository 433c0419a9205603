/*
 * Binds the saved tree's windows node and its match win child, each by its own type as one
 * instance, so either is injectable.
 */
using Models.Roots.Players.Windows.Match3Win;
using Zenject;

namespace Models.Roots.Players.Windows
{
    public class WindowsModelInstaller : Installer<WindowsModelInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<WindowsModel>().ToSelf().FromMethod(context => Model.Root.Player.Windows).AsSingle();
            Container.Bind<Match3WinWindowModel>().ToSelf().FromMethod(context => Model.Root.Player.Windows.Match3Win).AsSingle();
        }
    }
}
