/*
 * Registers the core digger services with Zenject for this scene. The event system, the game
 * controller, the ground view and model, the object pool and TerraIncognita are bound as shared
 * singletons, several of them also under all of their interfaces. The cell, fireball, explosion
 * and drill pools and the world mover are bound to the existing objects assigned in the serialized
 * fields. Signals and triggers are declared for the stone eater's moves and falls.
 */
using Digger.Signals;
using EventHandlers.Ground;
using UnityEngine;
using Zenject;
using Zenject.Commands;

namespace Digger
{
    public class GameInstaller : MonoInstaller
    {
        [SerializeField] private CellsPool _cellsPool;
        [SerializeField] private FireballsPool _fireballsPool;
        [SerializeField] private ExplosionsPool _explosionsPool;
        [SerializeField] private DrillsPool _drillsPool;
        [SerializeField] private WorldMover _worldMover;

        public override void InstallBindings()
        {
            // Rebinds IInstantiator to this container itself, so objects created through it
            // resolve from this scene's bindings.
            Container.Rebind<IInstantiator>().ToSingleInstance(Container);
            Container.BindAllInterfacesToSingle<EventSubscriptions>();
            Container.BindAllInterfacesToSingle<EventPublisher>();
            Container.BindAllInterfacesToSingle<GameController>();
            Container.Bind<GameController>().ToSingle();
            Container.Bind<GroundView>().ToSingle();
            Container.BindAllInterfacesToSingle<GroundView>();
            Container.Bind<GroundModel>().ToSingle();
            Container.BindAllInterfacesToSingle<GroundModel>();
            // These bindings reuse the scene objects set in the inspector rather than creating new
            // ones, so those fields must be assigned.
            Container.Bind<CellsPool>().ToSingleInstance(_cellsPool);
            Container.Bind<FireballsPool>().ToSingleInstance(_fireballsPool);
            Container.Bind<ExplosionsPool>().ToSingleInstance(_explosionsPool);
            Container.Bind<DrillsPool>().ToSingleInstance(_drillsPool);
            Container.Bind<ObjectsPool>().ToSingle();
            // Each signal is paired with its trigger binding. StoneEaterMovedSignal is the one
            // FallController listens to.
            Container.BindSignal<StoneEaterMovedSignal>();
            Container.BindTrigger<StoneEaterMovedSignal.Trigger>();
            Container.BindSignal<StoneEaterFalledSignal>();
            Container.BindTrigger<StoneEaterFalledSignal.Trigger>();
            Container.Bind<TerraIncognita>().ToSingle();
            Container.BindAllInterfacesToSingle<TerraIncognita>();
            Container.Bind<WorldMover>().ToSingleInstance(_worldMover);
        }
    }
}
