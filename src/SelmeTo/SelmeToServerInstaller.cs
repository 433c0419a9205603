using SelmeTo.Syncronization;
using Zenject;

namespace SelmeTo
{
    public class SelmeToServerInstaller : Installer<SelmeToServerInstaller>
    {
        public override void InstallBindings()
        {
            // Bound only to its interfaces, so consumers inject ISelmeToServer rather than the
            // class.
            Container.BindInterfacesTo<SelmeToServer>().AsSingle();
            Container.Bind<RequestsExecutor>().ToSelf().AsSingle();
            
            SynchronizerInstaller.Install(Container);
            BestScores.BestScoresInstaller.Install(Container);
        }
    }
}
