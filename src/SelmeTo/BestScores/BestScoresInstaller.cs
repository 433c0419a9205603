/*
 * Registers the best-score requester as one shared instance and declares its signal, so the
 * requester can receive the signal by injection.
 */
using SelmeTo.BestScores.Signals;
using Zenject;

namespace SelmeTo.BestScores
{
    public class BestScoresInstaller : Installer<BestScoresInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<BestScoresRequester>().AsSingle();
            Container.DeclareSignal<BestScoresHasBeenReceived>();
        }
    }
}
