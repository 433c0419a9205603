/*
 * Registers the legacy effect pools with Zenject so damage patterns can take them through their
 * constructors. ExplosionsPool is bound by its interfaces as one shared instance. The other four
 * bindings reuse the scene objects returned by Finder.Find as singletons.
 */
using Game_Legacy.Damage;
using Zenject;

namespace Game_Legacy
{
    public class PoolsInstaller : Installer<PoolsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<ExplosionsPool>().AsSingle();
            Container.Bind<ExplosionsPoolView>().ToSelf().FromInstance(Finder.Find<ExplosionsPoolView>()).AsSingle();
            Container.Bind<SuperLongFireballPool>().ToSelf().FromInstance(Finder.Find<SuperLongFireballPool>()).AsSingle();
            Container.Bind<LineExplosionPool>().ToSelf().FromInstance(Finder.Find<LineExplosionPool>()).AsSingle();
            Container.Bind<SquareExplosionPool>().ToSelf().FromInstance(Finder.Find<SquareExplosionPool>()).AsSingle();
        }
    }
}
