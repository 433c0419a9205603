/*
 * Shows a level's tasks briefly and then closes, either when the player taps or on its own after a
 * delay. Showing the window slides it down from 7.5 units above into place. Once it lands, the
 * window accepts taps and starts a two-second auto-close coroutine. A tap and the timeout both go
 * through OnClick. OnClick ignores input before the window lands and after closing has begun. When
 * the close finishes, the OnClose callback from the params runs. Hiding the window slides it down
 * and then destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Match3.Models.Seasons.Levels.Tasks;
using Match3.Tasks;
using Scenes.Modules.TasksPanels;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Utils.Layers;

namespace Windows.Match3Tasks
{
    using LevelTask = Match3.Models.Seasons.Levels.Tasks.LevelTask;
    public class Match3TasksWindow : ParameterizedWindow<Match3TasksWindowParams>
    {
        [SerializeField] private tk2dSlicedSprite _backgroundSprite;
        [SerializeField] private tk2dUIItem _uiItem;

        [SerializeField] private TasksPanel _tasksPanel;


        /// <summary>
        /// Stays false until the entry tween finishes, so taps during the slide-in are ignored.
        /// </summary>
        private bool _readyToClose;
        /// <summary>
        /// Set once the hide tween starts, so a later tap or the timer cannot close the window
        /// twice.
        /// </summary>
        private bool _isClosing;

        private Coroutine _closingCoroutine;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _uiItem.OnClick += OnClick;
            
            var camera = TaggedCameras.GetCamera(TaggedCameraId.Windows).GetComponent<tk2dCamera>();
            Rect rect = camera.ScreenExtents;

            // Only the width is changed: it is set to the windows camera's screen-extent width
            // times 100, so the background follows the screen width for any aspect ratio.
            _backgroundSprite.dimensions = _backgroundSprite.dimensions.SetX(rect.width * 100f);

            _tasksPanel.Setup(CreateMatch3Tasks(_params.LevelModel.Tasks.LevelTasks), TaskPanelType.Count);
            _tasksPanel.gameObject.SetLayerRecursively(LayerId.Windows);
        }

        public override void Teardown()
        {
            base.Teardown();
            _uiItem.OnClick -= OnClick;
        }

        protected override void Show(bool value)
        {
            if (value)
            {
                transform.localScale = Vector3.one;
                // The window starts 7.5 units above its resting spot and eases back to y = 0 over
                // 0.5 s.
                transform.localPosition = transform.localPosition.AddY(7.5f);
                gameObject.SetActive(true);
                transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    _readyToClose = true;
                    // The coroutine handle is kept so a manual tap can cancel the pending
                    // auto-close.
                    _closingCoroutine = CoClose().Execute(this);
                });
            }

            else
            {
                // The window slides to y = -7.5 over 0.4 s and is destroyed when the tween ends.
                transform.DOLocalMoveY(-7.5f, 0.4f).SetEase(Ease.InBack).OnComplete(Destroy);
                _isClosing = true;
            }
        }

        private void OnClick()
        {
            if(_readyToClose == false || _isClosing)
                return;
            
            // A tap before the two seconds are up stops the timer, so it cannot call OnClick again
            // later.
            if (_closingCoroutine != null)
            {
                _closingCoroutine.StopExecuting(this);
            }

            // OnClose runs only after the closing animation and teardown have finished.
            CloseThisWindow().Then(_params.OnClose);
        }

        /// <summary>
        /// Waits two seconds after the window lands and then closes it through the same guarded
        /// path as a tap.
        /// </summary>
        private IEnumerator CoClose()
        {
            yield return new WaitForSeconds(2f);
            OnClick();
        }


        private static List<CurrentTask> CreateMatch3Tasks(List<LevelTask> tasks)
        {
            List<CurrentTask> match3Tasks = new List<CurrentTask>();
            tasks.ForEach(task =>
            {
                match3Tasks.Add(new CurrentTask(task));
            });

            return match3Tasks;
        }
    }
}
