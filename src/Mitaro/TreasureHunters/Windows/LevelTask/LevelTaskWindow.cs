/*
 * Shows the current level's task targets in a window whose background width follows the screen
 * ratio, and closes it on its own after a delay or on a click once a shorter delay has passed.
 * Initialize reads the game scene params to look up the level's task, fills the panel and starts
 * the auto-close coroutine. Update counts time since opening and watches for a left click. Both
 * close paths set the inherited _isClosing flag before asking the windows controller to close, so
 * whichever fires first wins and the other does nothing. OnClose stops the timer and runs the
 * caller's callback.
 */
using System;
using System.Collections;
using DG.Tweening;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows.BaseWindowTypes;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.LevelTask
{
    public class LevelTaskWindow : BaseWindow
    {
        [Inject] private readonly ILevelLoadingController _levelLoadingController;
        [Inject] private readonly SceneParamsRepository _sceneParamsRepository;
        
        /// <summary>
        /// Seconds until TimerToClose closes the window without user input.
        /// </summary>
        public float TimeBeforeClose;
        /// <summary>
        /// Seconds after opening before a left click may close the window; compared with
        /// _timeFromOpen in Update.
        /// </summary>
        public float TimeBeforeUserCanClose;

        public TaskPanel TaskPanel;
        public float MaxWidth;
        public float MinWidth;
        public tk2dSlicedSprite Background;

        
        private bool _isCanClose;
        /// <summary>
        /// Seconds since opening, added to every frame in Update and reset to zero in Initialize.
        /// </summary>
        private float _timeFromOpen;
        private GameParams _gameParams;
        private LevelTaskWindowParams _params;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as LevelTaskWindowParams;
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);
            
            var ratioPercent = _windowsController.GetRatioPercent();
            // Interpolates from MinWidth at 0 percent to MaxWidth at 100 percent, e.g. MinWidth
            // 800, MaxWidth 1000, ratio 50: 800 - (-200 * 50 / 100) = 900, and Math.Abs keeps the
            // result positive.
            var currentWidth = Math.Abs(MinWidth - ((MinWidth - MaxWidth) * ratioPercent / 100f));

            Background.dimensions = new Vector2(currentWidth, Background.dimensions.y);

            var taskData = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
            TaskPanel.Initialize(taskData.Targets);
         
            _isCanClose = false;
            _timeFromOpen = 0f;
            
            // OnClose stops this coroutine with StopAllCoroutines, so the timer cannot fire after
            // the window has closed.
            StartCoroutine(TimerToClose());
        }

        public override void OnClose()
        {
            base.OnClose();
            StopAllCoroutines();
            
            // The callback is optional and runs only after the base close logic and after the
            // timer has been stopped.
            if (_params.Callback != null)
                _params.Callback();
        }
        
        public override void Show(bool value)
        {
            if (value)
            {
                SoundController.Play(SoundType.InfoIn);
                transform.localScale = Vector3.one;
                // Moves the window 750 units above its current spot, then tweens it to local Y 0
                // with an overshooting ease.
                transform.localPosition = transform.localPosition.AddY(750);
                gameObject.SetActive(true);
                
                _tweener = transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                SoundController.Play(SoundType.InfoOut);
                // Slides down to -750; OnHideComplete runs only when this tween completes, so
                // hiding ends with the animation.
                _tweener = transform.DOLocalMoveY(-750f, 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
            }
        }

        private void Update()
        {
            _timeFromOpen += Time.deltaTime;
            // Clicks are ignored until TimeBeforeUserCanClose seconds have passed since
            // Initialize.
            if (_timeFromOpen < TimeBeforeUserCanClose)
                return;
            
            // _isClosing stops a second close request when the timer already closed the window or
            // another click arrives.
            if (Input.GetMouseButtonDown(0) && !_isClosing)
            {
                _isClosing = true;
                _windowsController.CloseWindow(WindowType, true, true);
            }
        }

        private IEnumerator TimerToClose()
        {
            yield return new WaitForSeconds(TimeBeforeClose);

            // A click during the wait has already closed the window, so the timer stops here.
            if (_isClosing)
                yield break;
            
            _isClosing = true;
            _windowsController.CloseWindow(WindowType, true, true);
        }
    }
}
