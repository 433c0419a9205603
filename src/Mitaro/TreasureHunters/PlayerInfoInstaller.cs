/*
 * Binds PlayerInfo as a singleton under its interfaces, so its Initialize runs. It also gives
 * PlayerInfo, and only PlayerInfo, its own PlayerInfoData holder.
 */
using Zenject;

namespace Mitaro.TreasureHunters
{
    public class PlayerInfoInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<PlayerInfo>();
            Container.Bind<PlayerPrefsDataHolder<PlayerInfoData>>().ToSingle().WhenInjectedInto<PlayerInfo>();
        }
    }
}
