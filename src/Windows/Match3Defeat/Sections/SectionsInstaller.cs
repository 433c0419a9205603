/*
 * Binds the defeat sections factory as a single shared instance, also under its interfaces, in
 * whichever container installs it.
 */
namespace Windows.Match3Defeat.Sections
{
    using Zenject;
    
    public class SectionsInstaller : Installer<SectionsInstaller>
    {
        
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SectionsFactory>().AsSingle();
        }
    }
}
