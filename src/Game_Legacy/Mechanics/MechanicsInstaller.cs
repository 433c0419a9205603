/*
 * Registers the match-3 mechanics and their controller and view with the Zenject container.
 * MechanicsController is bound to all of its interfaces as one instance, and MechanicsView is
 * taken from an existing scene object through Finder rather than created. Every mechanic is bound
 * to IMechanic, so a consumer that injects a list of IMechanic receives all of them. Some
 * mechanics are also bound to a second interface, and the signals they use are declared here.
 */
using Game_Legacy.Mechanics.Signals;
using Zenject;

namespace Game_Legacy.Mechanics
{
    public class MechanicsInstaller : Installer<MechanicsInstaller>
    {
        private const int MECHANICS_CONTROLLER_BIND_ORDER = 10;

        public override void InstallBindings()
        {
            // A value of 10 makes the controller's initialize and tick calls run after classes
            // left at Zenject's default order of zero.
            Container.BindExecutionOrder<MechanicsController>(MECHANICS_CONTROLLER_BIND_ORDER);
            Container.BindInterfacesTo<MechanicsController>().AsSingle();
            Container.Bind<MechanicsView>().ToSelf()
                .FromInstance(Finder.Find<MechanicsView>())
                .AsSingle();

            BindMechanics();
        }

        private void BindMechanics()
        {
            // AsSingle shares one instance per concrete type, so the IMechanic and ICatMechanic
            // bindings resolve to the same CatMechanic object; the same holds for the Dragon and
            // StoneEater pairs.
            Container.Bind<IMechanic>().To<CatMechanic>().AsSingle();
            Container.Bind<ICatMechanic>().To<CatMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<GoldCatMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<OwlMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<OwlGenerationMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<DownItemMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<BugMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<BugGenerationMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<CatGenerationMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<BombMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<SpiritMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<SandMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<LianaMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<ParrotMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<ParrotGenerationMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<DragonMechanic>().AsSingle();
            Container.Bind<IDragonMechanic>().To<DragonMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<OwlNewGenerationMechanic>().AsSingle();
            Container.Bind<OwlNewGeneratorBase>().ToSelf().AsSingle();
            // Instantiated from a prefab in Resources the first time it is resolved, then reused.
            Container.Bind<StoneEaterController>().ToSelf()
                .FromComponentInNewPrefabResource("Game/Items/StoneEaterControllerPrefab")
                .AsSingle();
            Container.Bind<IMechanic>().To<StoneEaterMechanic>().AsSingle();
            Container.Bind<IStoneEaterMechanic>().To<StoneEaterMechanic>().AsSingle();
			Container.Bind<IMechanic>().To<TotemMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<TreasureMechanic>().AsSingle();
            Container.Bind<IMechanic>().To<OwlNewSplitGenerationMechanic>().AsSingle();
            
            // Zenject requires a signal to be declared before it can be fired or subscribed to.
            Container.DeclareSignal<DragonPartDestroyedSignal>();
            Container.DeclareSignal<SpiritCollectedTileSignal>();
        }
    }
}
