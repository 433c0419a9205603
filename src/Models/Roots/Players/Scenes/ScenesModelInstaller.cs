using Models.Roots.Players.Scenes.Map;
using Zenject;

namespace Models.Roots.Players.Scenes
{
    public partial class ScenesModelInstaller : Installer<ScenesModelInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ScenesModel>()
                .FromMethod(context => Model.Root.Player.Scenes)
                .AsSingle();

            MapModelInstaller.Install(Container);
            InstallMatch3Model();
        }

        /// <summary>
        /// In ScenesModelInstaller.2.cs, with the match's models.
        /// </summary>
        partial void InstallMatch3Model();
    }
}
