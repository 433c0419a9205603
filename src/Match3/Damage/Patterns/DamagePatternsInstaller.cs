/*
 * Registers the damage pattern services in Zenject: the manager, factory and pool as single shared
 * instances, with the manager also bound to its interfaces, and then runs the installers for the
 * super-long, line-from-center and cross-explosion pattern dependencies.
 */
using Match3.Damage.Patterns.Patterns.CrossExplosion;
using Match3.Damage.Patterns.Patterns.LineFromCenter;
using Match3.Damage.Patterns.Patterns.SuperLong;
using Zenject;

namespace Match3.Damage.Patterns
{
    public class DamagePatternsInstaller : Installer<DamagePatternsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<DamagePatternsManager>().AsSingle();

            Container.Bind<DamagePatternsFactory>().ToSelf().AsSingle();
            Container.Bind<DamagePatternsPool>().ToSelf().AsSingle();



            SuperLongPatternInstaller.Install(Container);
            LineFromCenterInstaller.Install(Container);
            CrossExplosionInstaller.Install(Container);
        }
    }
}
