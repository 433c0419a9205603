/*
 * Shows the current level's task targets in a panel that slides in from above. The panel closes by
 * itself after TimeBeforeClose, or on a click once TimeBeforeUserCanClose has passed. The level
 * comes from the Game scene's GameParams; the window params only carry a callback that runs when
 * the window closes. The inherited _isClosing flag makes the timer and the click request the close
 * at most once between them.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Metaworld;
using Game;
using Rewards;
using Language;
using Scenes;
using System;

namespace Windows.LevelTask
{

    /// <summary>
    /// Окно с информацией о заданиях уровня
    /// </summary>
    public class LevelTaskWindow : BaseWindow
    {

        [Zenject.Inject]
        private readonly ILevelLoadingController _levelLoadingController;
        [Zenject.Inject]
        private readonly SceneParamsHolder _sceneParamsHolder;

        public float TimeBeforeClose;
        public float TimeBeforeUserCanClose;
        public TaskPanel TaskPanel;
        public float MaxWidth;
        public float MinWidth;
        public tk2dSlicedSprite Background;

        private bool _isCanClose;
        private float _timeFromOpen;
        private GameParams _gameParams;
        private LevelTaskWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as LevelTaskWindowParams;

            _gameParams = _sceneParamsHolder.GetParams<GameParams>(SceneId.Game);

            var percentRatio = _windowsController.GetRatioPercent();
            // The width moves linearly from MinWidth at 0 percent to MaxWidth at 100 percent. With
            // 600 and 800 at 50 percent, 600 - (-200 * 50 / 100) gives 700.
            var dimensionsX = Math.Abs(MinWidth - ((MinWidth - MaxWidth) * percentRatio / 100));
            Background.dimensions = new Vector2(dimensionsX, Background.dimensions.y);

            var levelTask = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);

            TaskPanel.Initialize(levelTask.Targets);

            _isCanClose = false;

            // Resets the click delay that Update counts.
            _timeFromOpen = 0;
            StartCoroutine(TimerToClose());
        }

        public override void OnClose()
        {
            base.OnClose();

            // Stops the auto-close timer so it cannot request a second close after the window has
            // closed.
            StopAllCoroutines();

            if (_params.Callback != null) {
                _params.Callback();
            }
        }

        public override void Show(bool value)
        {
            if (value) {
                Sound.SoundPlayer.Play(Sound.SoundType.InfoIn);
                transform.localScale = Vector3.one;
                // The panel starts 750 units above its position and drops to 0 over 0.5 s. Hiding
                // drops it to -750 over 0.4 s and then calls OnHideComplete.
                transform.localPosition = transform.localPosition.AddY(750);
                gameObject.SetActive(true);
                _tweener = transform.DOLocalMoveY(0f, 0.5f).SetEase(DG.Tweening.Ease.OutBack);
            } else {
                Sound.SoundPlayer.Play(Sound.SoundType.InfoOut);
                _tweener = transform.DOLocalMoveY(-750f, 0.4f).SetEase(DG.Tweening.Ease.InBack).OnComplete(OnHideComplete);
            }
        }

        private void Update()
        {
            _timeFromOpen += Time.deltaTime;

            if (_timeFromOpen < TimeBeforeUserCanClose)
            {
                return;
            }

            // Any left click or tap after the delay closes the window, unless a close has already
            // started.
            if (Input.GetMouseButtonDown(0) && !_isClosing)
            {
                _isClosing = true;
                _windowsController.CloseWindow(WindowType, true, true);
            }
        }

        private IEnumerator TimerToClose()
        {
            yield return new WaitForSeconds(TimeBeforeClose);

            if (_isClosing)
            {
                yield break;
            }

            _isClosing = true;
            _windowsController.CloseWindow(WindowType, true, true);
        }

    }

    public class LevelTaskWindowParams : BaseWindowParams
    {

        public Action Callback;

        public LevelTaskWindowParams(Action callback)
        {
            Callback = callback;
        }

    }

}
