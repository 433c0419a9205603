/*
 * Sets up Zenject bindings for the score scene. It binds ScoreController to all its interfaces as
 * one instance and binds the scene's ScoreView. It picks the progress bar by level type and binds
 * both score signals with their triggers.
 */
using Game.Score.Signals;
using Scenes;
using UnityEngine;
using Zenject;

namespace Game.Score {
    public class ScoreInstaller : MonoInstaller {
        [SerializeField] private ScoreView _scoreView;
        [SerializeField] private ProgressBar _progressBar;
        [SerializeField] private MetaworldV2ProgressBar _metaworldV2ProgressBar;

        public override void InstallBindings() {
            Container.BindAllInterfacesToSingle<ScoreController>();
            Container.Bind<ScoreView>().ToSingleInstance(_scoreView);
            // The params are resolved while installing, so the progress bar is chosen once, at
            // bind time.
            var gameParams = Container.Resolve<SceneParamsHolder>().GetParams<GameParams>(SceneId.Game);

            // MetaworldV2 levels get MetaworldV2ProgressBar; every other level type gets
            // ProgressBar.
            if (gameParams.LevelType != LevelType.MetaworldV2) {
                Container.Bind<IProgressBar>().ToSingleInstance(_progressBar);
            } else {
                Container.Bind<IProgressBar>().ToSingleInstance(_metaworldV2ProgressBar);
            }
            
            Container.BindSignal<ScoreChangedSignal>();
            Container.BindTrigger<ScoreChangedSignal.Trigger>();
            Container.BindSignal<PointsAddedForItemSignal>();
            Container.BindTrigger <PointsAddedForItemSignal.Trigger>();
        }
    }
}
