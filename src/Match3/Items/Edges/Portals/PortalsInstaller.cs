/*
 * One PortalsBinder per container, so every Portal injected from it shares the same pairing lists.
 */
using Zenject;

namespace Match3.Items.Edges.Portals
{
    public class PortalsInstaller : Installer<PortalsInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<PortalsBinder>().ToSelf().AsSingle();
        }
    }
}
