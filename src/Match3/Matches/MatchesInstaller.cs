/*
 * Binds MatchesFinder in Zenject as one shared instance for all injections.
 */
using Zenject;

namespace Match3.Matches
{
    public class MatchesInstaller : Installer<MatchesInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<MatchesFinder>().ToSelf().AsSingle();
        }
    }
}
