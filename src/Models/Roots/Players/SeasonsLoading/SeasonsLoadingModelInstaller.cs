/*
 * Binds the saved tree's seasons loading node as one instance, by its own type only.
 */
using Zenject;

namespace Models.Roots.Players.SeasonsLoading
{
    public class SeasonsLoadingModelInstaller : Installer<SeasonsLoadingModelInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<SeasonsLoadingModel>().ToSelf().FromMethod(context => Model.Root.Player.SeasonsLoading).AsSingle();
        }
    }
}
