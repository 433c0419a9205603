/*
 * Exposes the persisted advertisement node from `Model.Root.Player.Advertisement` as a single
 * injectable instance.
 */
using Zenject;

namespace Models.Roots.Players.Advertisement
{
    public class AdvertisementInstaller : Installer<AdvertisementInstaller>
    {
        public override void InstallBindings()
        {
            Container
                .Bind<AdvertisementModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Advertisement)
                .AsSingle();
        }
    }
}
