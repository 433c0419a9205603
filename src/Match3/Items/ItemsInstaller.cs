/*
 * Registers the item-layer services with the Zenject container. It binds the pool, the factory
 * that fills it and the position helper, runs nested installers for item components and item
 * kinds, and declares the item signals.
 */
namespace Match3.Items
{
    using Components.Selectors;
    using Components.Supers;
    using Explosions;
    using Main.Holes;
    using Main.Spheres;
    using Scenes.Match3.Items.Edges;
    using Zenject;
    using DropGenerators;
    using Pool;
    using Factory;
    using Scenes.Match3.Items.Signals;
    using Generators;

    public class ItemsInstaller : Installer<ItemsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<ItemsPool>().AsSingle();

            Container.Bind<ItemsFactory>().ToSelf().AsSingle();

            // Bound only by its interfaces, so nothing injects ItemsPositions by its class.
            // NonLazy makes Zenject build it when the container starts rather than on first
            // request.
            Container.BindInterfacesTo<ItemsPositions>().AsSingle().NonLazy();

            SelectorsInstaller.Install(Container);
            SupersInstaller.Install(Container);
            ExplosionsInstaller.Install(Container);
            HolesInstaller.Install(Container);
            EdgesInstaller.Install(Container);
            SpheresInstaller.Install(Container);
            DropGeneratorsInstaller.Install(Container);
            GeneratorsInstaller.Install(Container);

            Container.DeclareSignal<ReleaseItem>();
            Container.DeclareSignal<ItemLevelHasBeenDecreased>();
            Container.DeclareSignal<ReleaseItemAfterDelay>();
        }
    }
}
