/*
 * Binds one SquareExplosionsPool, taken from a new instance of a prefab loaded from Resources and
 * created when the container is built rather than on first use.
 */
using Match3.Damage.Patterns.Patterns.CrossExplosion;
using UnityEngine;
using Zenject;

namespace Match3.Damage.Patterns.Patterns.CrossExplosion
{
    public class CrossExplosionInstaller : Installer<CrossExplosionInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<SquareExplosionsPool>().ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Match3/Damage/Square/SquareExplosionPool").AsSingle().NonLazy();
        }
    }
}
