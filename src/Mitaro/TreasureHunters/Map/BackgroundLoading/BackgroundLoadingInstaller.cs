/*
 * Binds BackgroundLoader and its model as single instances, so the loader gets the shared model
 * through its constructor.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Map.BackgroundLoading
{
    public class BackgroundLoadingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<BackgroundLoader>().ToSingle();
            Container.Bind<BackgroundLoaderModel>().ToSingle();
        }
    }
}
