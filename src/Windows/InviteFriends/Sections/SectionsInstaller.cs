/*
 * Binds the invite-friends SectionsFactory once per container, under its own type and every
 * interface it implements.
 */
using Windows.InviteFriends.Sections.Factory;
using Zenject;

namespace Windows.InviteFriends.Sections
{
    public class SectionsInstaller : Installer<SectionsInstaller> 
    {
        public override void InstallBindings()
        {
            Container
                .BindInterfacesAndSelfTo<SectionsFactory>()
                .AsSingle();
        }
    }
}
