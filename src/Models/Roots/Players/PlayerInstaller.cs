/*
 * Registers the player model and its sub-models with the container.
 */
using Models.Roots.Players.Advertisement;
using Models.Roots.Players.Meta;
using Models.Roots.Players.Offers;
using Models.Roots.Players.Progress;
using Models.Roots.Players.Resources;
using Models.Roots.Players.Scenes;
using Models.Roots.Players.SeasonsLoading;
using Models.Roots.Players.Windows;
using Zenject;

namespace Models.Roots.Players
{
    public class PlayerInstaller : Installer<PlayerInstaller>
    {
        public override void InstallBindings()
        {
            // Resolves to the existing Model.Root.Player object, so every injection of PlayerModel
            // gets the loaded save tree instead of a fresh instance; AsSingle keeps one instance
            // per container.
            this.Container.
                Bind<PlayerModel>().
                ToSelf().
                FromMethod(context => Model.Root.Player).
                AsSingle();

            // Each sub-installer binds its own part of the player tree; OffersModelInstaller in
            // turn installs the classic and unusual offer installers.
            Installer<ResourcesInstaller>.Install(this.Container);
            Installer<OffersModelInstaller>.Install(this.Container);
            Installer<AdvertisementInstaller>.Install(this.Container);
            Installer<ScenesModelInstaller>.Install(this.Container);
            Installer<WindowsModelInstaller>.Install(this.Container);
            Installer<MetaInstaller>.Install(this.Container);
            Installer<ProgressModelInstaller>.Install(this.Container);
            Installer<SeasonsLoadingModelInstaller>.Install(this.Container);
        }
    }
}
