/*
 * Shows the current level's task list in a window that slides in and then closes itself after
 * TimeBeforeClose seconds. It also closes on a left click once TimeBeforeUserCanClose seconds have
 * passed. The timer coroutine and Update share the _isClosing flag, so only the first of them asks
 * the window manager to close. On close it runs the callback from its params.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Utils.Extensions;
using UnityEngine;
using Zenject;
using Sounds;
using Scenes_Legacy;
using Match3.Models.Seasons.Levels.Tasks;
using Game_Legacy;

namespace Windows_Legacy.LevelTask
{
    public class LevelTaskWindow : BaseWindow
    {
        [SerializeField] public float TimeBeforeClose;
        [SerializeField] public float TimeBeforeUserCanClose;
        [SerializeField] public TaskPanel TaskPanel;
        [SerializeField] public float MaxWidth;
        [SerializeField] public float MinWidth;
        [SerializeField] public tk2dSlicedSprite Background;
        [Inject] private readonly Legacy.ILevelLoader _levelLoader;

        private bool _isCanClose;
        private float _timeFromOpen;

        private GameParams _gameParams;
        private LevelTaskWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as LevelTaskWindowParams;

            // The level comes from the parameters stored for the match-3 scene, not from the
            // window params, which carry only the callback.
            _gameParams = SceneParamsHolder.GetParams<GameParams>(Scenes.SceneId.Match3);
            
            //put stretch                   
            float ratioToAutoscale = WindowsManager.GetRatioPercent();
            // The width is interpolated from MinWidth toward MaxWidth by a percent. With MinWidth
            // 800, MaxWidth 1000 and ratio 50, 800 - (-200 * 50 / 100) gives 900.
            float widthToAutoscale = Math.Abs(MinWidth - ((MinWidth - MaxWidth) * ratioToAutoscale / 100));
            Background.dimensions = new Vector2(widthToAutoscale, Background.dimensions.y);

            TasksModel tasksModel = _levelLoader.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
            TaskPanel.Initialize(tasksModel.LevelTasks);

            // Both timers reset on each Initialize, so a reused window waits the full delays
            // again.
            _isCanClose = false;
            _timeFromOpen = 0f;

            StartCoroutine(TimerToClose());
        }

        public override void OnClose()
        {
            base.OnClose();

            StopAllCoroutines();

            // The callback is optional, and a null one is skipped.
            if (_params.Callback != null)
            {
                _params.Callback.Invoke();
            }
        }

        public override void Show(bool value)
        {
            if (value)
            {
                SoundsPlayer.Play(SoundId.InfoIn);

                transform.localScale = Vector3.one;
                // The window starts 750 units above its current position and springs to Y 0 in 0.5
                // seconds. Hiding drops it to -750 and finishes through OnHideComplete.
                transform.localPosition = transform.localPosition.AddY(750);
                gameObject.SetActive(true);               
                _tweener = transform.DOLocalMoveY(0, .5f).SetEase(Ease.OutBack);
            }
            else
            {
                SoundsPlayer.Play(SoundId.InfoOut);

                _tweener = transform.DOLocalMoveY(-750, .4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
            }
        }

        private void Update()
        {
            _timeFromOpen += Time.deltaTime;

            if (_timeFromOpen < TimeBeforeUserCanClose)
            {
                return;
            }

            if (Input.GetMouseButtonDown(0) && !_isClosing)
            {
                _isClosing = true;
                WindowsManager.CloseWindow(WindowType, close: true, silent: true);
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
            WindowsManager.CloseWindow(WindowType, close: true, silent: true);
        }
    }
}
