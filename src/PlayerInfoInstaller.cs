/*
 * Binds one PlayerInfo under all its interfaces, with a data holder reserved for it.
 */
using Zenject;

public class PlayerInfoInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.BindAllInterfacesToSingle<PlayerInfo>();

        Container.Bind<PlayerPrefsDataHolder<PlayerInfoData>>().ToSingle().WhenInjectedInto<PlayerInfo>();
    }
}
