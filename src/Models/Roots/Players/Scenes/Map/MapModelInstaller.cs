/*
 * Binds MapModel and its WindowsRotationModel to the instances under Model.Root.Player.Scenes.Map,
 * so every injection receives the same objects as the loaded player data.
 */
namespace Models.Roots.Players.Scenes.Map
{
    using Models.Roots.Players.Other;
    using Zenject;

    public class MapModelInstaller : Installer<MapModelInstaller>
    {
        #region Mixins

        public override void InstallBindings()
        {
            Container.Bind<MapModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Scenes.Map)
                .AsSingle();

            // Resolved separately from MapModel, so this singleton keeps whichever WindowsRotation
            // was assigned when it was first resolved.
            Container.Bind<WindowsRotationModel>()
                .ToSelf()
                .FromMethod(context => Model.Root.Player.Scenes.Map.WindowsRotation)
                .AsSingle();
        }

        #endregion
    }
}
