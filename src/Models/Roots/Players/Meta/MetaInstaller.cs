/*
 * Binds the meta node from the live model tree. It then installs the digger and portal installers,
 * so their child nodes become injectable as well.
 */
using Zenject;

namespace Models.Roots.Players.Meta
{
    public class MetaInstaller : Installer<MetaInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<MetaModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Meta)
                .AsSingle();
            
            Container.Install<Digger.DiggerInstaller>();
            Container.Install<Portal.PortalModelInstaller>();
        }
    }
}
