/*
 * Zenject installer that registers one shared PathFinder for injection.
 */
using Zenject;

namespace Digger.PathFinding
{
    public class PathFindingInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<PathFinder>().ToSingle();
        }
    }
}
