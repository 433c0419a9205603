/*
 * Binds one fireball pool built from a prefab resource; NonLazy creates it at install rather than
 * on first request.
 */
using Zenject;

namespace Match3.Damage.Patterns.Patterns.SuperLong
{
    public class SuperLongPatternInstaller : Installer<SuperLongPatternInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<SuperLongFireballPool>().ToSelf()
                .FromComponentInNewPrefabResource("Scenes/Match3/Damage/SuperLong/SuperLongFireballPool").AsSingle().NonLazy();
        }
    }
}
