/*
 * Binds BonusesController through its interfaces and provides the
 * PlayerPrefsDataHolder<BonusesData> it needs.
 */
using Zenject;

namespace Bonuses
{
    public class BonusesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<BonusesController>();
            Container.Bind<PlayerPrefsDataHolder<BonusesData>>().ToSingle();
        }
    }
}
