/*
 * Binds MixFieldController to its interfaces as one instance and supplies MixFieldView from the
 * scene object that Finder returns.
 */
using Zenject;

namespace Game_Legacy.Mixing
{
    public class MixFieldInstaller : Installer<MixFieldInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<MixFieldController>().AsSingle();
            Container.Bind<MixFieldView>().ToSelf()
                .FromInstance(Finder.Find<MixFieldView>())
                .AsSingle();
        }
    }
}
