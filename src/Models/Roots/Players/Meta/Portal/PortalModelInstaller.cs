/*
 * Exposes `Model.Root.Player.Meta.Portal` as a single injectable `PortalModel`, read from the live
 * tree at first resolve.
 */
using Zenject;

namespace Models.Roots.Players.Meta.Portal
{
    public class PortalModelInstaller : Installer<PortalModelInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<PortalModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Meta.Portal)
                .AsSingle();
        }
    }
}
