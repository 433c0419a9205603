/*
 * Binds the saved tree's scenes node, with its interfaces, as one instance, then runs the map and
 * match installers in the same container.
 */
using Models.Roots.Players.Scenes.Map;
using Models.Roots.Players.Scenes.Match3;
using Zenject;

namespace Models.Roots.Players.Scenes
{
    public class ScenesModelInstaller : Installer<ScenesModelInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ScenesModel>()
                .FromMethod(context => Model.Root.Player.Scenes)
                .AsSingle();

            MapModelInstaller.Install(Container);
            Match3ModelInstaller.Install(Container);
        }
    }
}
