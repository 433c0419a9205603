/*
 * Base for defeat-window sections. The window passes its params through the public Initialize,
 * while the parameterless Initialize and Dispose overrides subscribe and unsubscribe the replay
 * button. Replaying closes the defeat window and restarts the level through Match3Starter when
 * lives remain; otherwise it opens the lives window.
 */
namespace Windows.Match3Defeat.Sections
{
    using Match3;
    using Match3Starting;
    using Models.Roots.Players.Resources.Lives;
    using Scenes.Match3.Tasks;
    using UnityEngine;
    using Utils;
    using Windows.Lives;
    using Zenject;
    
    public abstract class Section : MonoBeh
    {
        [Inject] private readonly Match3Starter _match3Starter;
        [Inject] private readonly LivesModel _livesModel;

        [SerializeField] private tk2dUIItem _replayButtonUiItem;

        /// <summary>
        /// Null until the public Initialize runs; the replay handler reads it.
        /// </summary>
        protected Match3DefeatWindowParams _params;
        

        public virtual void Initialize(Match3DefeatWindowParams @params)
        {
            _params = @params;
        }

        
        protected override void Initialize()
        {
            base.Initialize();
            
            _replayButtonUiItem.OnClick += OnReplayButtonClick;
        }
        
        
        protected override void Dispose()
        {
            base.Dispose();
            
            _replayButtonUiItem.OnClick -= OnReplayButtonClick;
        }
        
        
        private void OnReplayButtonClick()
        {
            // With zero lives the defeat window is left open and the lives window is opened with
            // the ReplayGame origin.
            if (_livesModel.LivesCount > 0)
            {
                WindowsManager.CloseWindow(WindowId.Match3Defeat).Then(() =>
                {
                    // A defeat caused by exiting restarts with the Exit origin; every other reason
                    // uses Defeat.
                    var match3Origin = _params.LevelDefeatReason == LevelDefeatReason.Exit ?
                        Match3Origin.Exit : Match3Origin.Defeat;
                    _match3Starter.StartMatch3(match3Origin, _params.LevelInfo, _params.LevelModel);
                });
            }
            else
            {
                WindowsManager.OpenWindow(WindowId.Lives, new LivesWindowParams(LivesWindowOrigin.ReplayGame));
            }
        }
    }
}
