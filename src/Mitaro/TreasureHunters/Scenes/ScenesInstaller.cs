/*
 * Binds ScenesController as one instance behind its interfaces, the ScenesView already present in
 * the scene, and one parameter repository.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Scenes 
{	 
	public class ScenesInstaller : MonoInstaller
    {
        public override void InstallBindings()
		{
            Container.BindAllInterfacesToSingle<ScenesController>();
            Container.Bind<ScenesView>().ToSingleInstance(Finder.Find<ScenesView>());
            Container.Bind<SceneParamsRepository>().ToSingle();
        }
	}
}
