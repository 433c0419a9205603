/*
 * Registers one shared StandaloneDummiesInstantiator under its interfaces, so Zenject calls its
 * Initialize, and one shared factory under its interfaces and concrete type.
 */
using Zenject;

// ReSharper disable once CheckNamespace
namespace Logic.Modules.StandaloneDummies
{
	public class StandaloneDummiesInstaller : Installer<StandaloneDummiesInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<StandaloneDummiesInstantiator>().AsSingle();
	        
	        Container.BindInterfacesAndSelfTo<StandaloneDummiesFactory>().AsSingle();
        }
    }
}
