/*
 * Exposes `Model.Root.Player.Meta.Digger` as a single injectable `DiggerModel`, read from the live
 * tree at first resolve.
 */
using Zenject;

namespace Models.Roots.Players.Meta.Digger
{
    public class DiggerInstaller : Installer<DiggerInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<DiggerModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Meta.Digger)
                .AsSingle();
        }
    }
}
