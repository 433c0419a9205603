/*
 * Binds the groups factory as one shared instance under its own type and its interfaces, so
 * sections can inject it.
 */
using Utils;
using JetBrains.Annotations;
using Zenject;

namespace Windows.Match3Moves.Sections.WithFree.Groups
{
    [UsedImplicitly]
    public class GroupsInstaller : Installer<GroupsInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<GroupsFactory>().AsSingle();
        }
    }
}
