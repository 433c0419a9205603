/*
 * Binds the match-3 score services. ScoreController is bound as a singleton under its interfaces,
 * so the container calls its Initialize and Dispose. ScoreView comes from the scene instance. A
 * progress-bar prefab chosen by level type is spawned under the parent, and both score signals are
 * declared.
 */
using Game_Legacy.Score.Signals;
using Scenes;
using Scenes_Legacy;
using UnityEngine;
using Zenject;

namespace Game_Legacy.Score
{
    public class ScoreInstaller : MonoInstaller
    {
        [SerializeField] private ScoreView _scoreView;
        [SerializeField] private Transform _progressBarParent;
        
        public override void InstallBindings()
        {
            Container.BindInterfacesTo<ScoreController>().AsSingle();
            Container.Bind<ScoreView>().ToSelf().FromInstance(_scoreView).AsSingle();

            var gameParams = SceneParamsHolder.GetParams<GameParams>(SceneId.Match3);
            // MetaworldV2 levels get the single-stage bar; every other level type, PayWall
            // included, uses the three-stage ProgressBar.
            var progressBarPath = gameParams.LevelType != Legacy.LevelType.MetaworldV2
                ? "Game/Score/ProgressBar"
                : "Game/Score/MetaworldV2ProgressBar";
            Container.Bind<IProgressBar>().ToSelf()
                .FromComponentInNewPrefabResource(progressBarPath)
                .UnderTransform(_progressBarParent)
                .AsSingle();
            
            Container.DeclareSignal<ScoreChangedSignal>();
            Container.DeclareSignal<PointsAddedForItemSignal>();
        }
    }
}
