/*
 * Shows the level task when a level begins, taking season, level and type from the Game scene
 * parameters. It slides in from above and ignores clicks until TimeBeforeUserCanClose has passed.
 * It then closes on the first click or after TimeBeforeClose, whichever comes first. Closing
 * slides it down, stops the timer and runs the callback from LevelTaskWindowParams.
 */
using System;
using Zenject;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Game;


namespace Windows
{
	public class LevelTaskWindow : BaseWindow
	{
		#region Fiedls
		public float TimeBeforeClose;
		public float TimeBeforeUserCanClose;
		public TaskPanel TaskPanel;

		public float MaxWidth;
		public float MinWidth;
		public tk2dSlicedSprite Background;

		[Inject]
		private ILevelLoadingController _levelLoadingController;
		[Inject]
		private SceneParamsRepository _sceneParamsRepository;

		private bool _isCanClose;
		private float _timeFromOpen;
		private GameParams _gameParams;
		private LevelTaskWindowParams _params;
		#endregion

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
            _params = @params as LevelTaskWindowParams;
            _gameParams = _sceneParamsRepository.GetParams<GameParams>(SceneId.Game);

			var ratio = _windowsController.GetRatioPercent();
			// Ratio 0 gives MinWidth and ratio 100 gives MaxWidth; with min 800, max 1000 and
			// ratio 50, the width is 800 - (-200) * 0.5 = 900.
			var width = Math.Abs(MinWidth - (MinWidth - MaxWidth) * ratio / 100);
			Background.dimensions = new Vector2(width, Background.dimensions.y);

			var data = _levelLoadingController.GetTaskForLevel(_gameParams.Season, _gameParams.Level, _gameParams.LevelType);
			TaskPanel.Initialize(data.Targets);
			_isCanClose = false;
			_timeFromOpen = 0;
			StartCoroutine(TimerToClose());
		}

		public override void OnClose()
		{
			base.OnClose();
			StopAllCoroutines();
			// The callback is optional.
			if (_params.Callback != null)
				_params.Callback();
		}

		public override void Show(bool value)
		{
			if (value)
			{
				SoundController.Play(SoundType.TaskShow);
				transform.localScale = Vector3.one;
				// Starts 750 units above its position and tweens down to local y 0 over 0.5 s.
				transform.localPosition = transform.localPosition.AddY(750);
				gameObject.SetActive(true);
				_tweener = transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
			}
			else
			{
				_tweener = transform.DOLocalMoveY(-750, 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
				// Marked closing at once, so Update and TimerToClose do not request a second
				// close.
				_isClosing = true;
			}
		}

		private void Update()
		{
			_timeFromOpen += Time.deltaTime;

			// Time is counted from the reset in Initialize.
			if (_timeFromOpen < TimeBeforeUserCanClose)
				return;

			if (Input.GetMouseButtonDown(0) && !_isClosing)
				_windowsController.CloseWindow(WindowType, true);
		}

		#region Coroutines
		private IEnumerator TimerToClose()
		{
			yield return new WaitForSeconds(TimeBeforeClose);
			if (_isClosing)
				yield break;
			_windowsController.CloseWindow(WindowType, true);
		}
		#endregion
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
