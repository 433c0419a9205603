/*
 * Shows the score against the bronze target on MetaworldV2 levels as a "score/bronze" label and a
 * mask that slides to fill one bar. Initialize must run before any score change: it stores the
 * params and task and subscribes to ScoreChangedSignal, and OnDestroy unsubscribes. Each change
 * tweens the label and, until bronze is reached, slides the mask. In x2 mode a fire sprite fades
 * in while progress is strictly between 10% and 80% and fades out otherwise.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Cameras;
using Mitaro.TreasureHunters.Game.Score.Signals;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Score
{
	public class MetaworldV2ProgressBar : MonoBehaviour, IProgressBar
	{
		#region Inject

		[Inject]
		private ScoreChangedSignal _scoreChangedSignal;
		[Inject]
		private IMetaworldController _metaworldController;

		#endregion

		#region Inspector

		[SerializeField]
		private TextMeshController _scoreText;

		[SerializeField]
		private int _barLength;

		[SerializeField]
		private GameObject _mask;

		[SerializeField]
		private float _maskXEmpty;

		[SerializeField]
		private tk2dSprite _fire;
		
		[SerializeField]
		private GameObject _x2Text;

		#endregion

		#region Private Fields
		
		private GameParams _gameParams;

		private TaskData _task;

		/// <summary>
		/// Once set, the mask stays at full length and later score changes only tween the label.
		/// </summary>
		private bool _isMaxProgressBar;
		
		private int _scoreValueForTweener;
		/// <summary>
		/// Serves as the tween target: every intermediate value rewrites the label, e.g.
		/// "1500/3000".
		/// </summary>
		private int ScoreValueForTweener
		{
			get => _scoreValueForTweener;
			set
			{
				_scoreValueForTweener = value;
				_scoreText.SetText(string.Format("{0}/{1}", _scoreValueForTweener, _task.Bronze));
			}
		}

		private bool _isFireActive;
		
		#endregion

		#region Public methods

		public void Initialize(GameParams gameParams, TaskData task)
		{
			gameObject.SetActive(true);
			_gameParams = gameParams;
			_task = task;
			
			_scoreChangedSignal.Event += OnScoreChanged;
			
			_x2Text.SetActive(gameParams.IsX2Mode);
		}

		#endregion

		#region Unity methods

		private void OnDestroy()
		{
			_scoreChangedSignal.Event -= OnScoreChanged;
		}

		#endregion

		#region Private methods

		private void AnimateProgressBar(int score)
		{
			DOTween.To(() => ScoreValueForTweener, (scoreValue) => ScoreValueForTweener = scoreValue, score, 0.3f).SetEase(Ease.Linear);
			
			if (_isMaxProgressBar)
			{
				return;
			}
			
			var lenght = 0f;
			// Example: score 1500 with Bronze 3000 gives percent 0.5, a mask length of 0.5 *
			// _barLength, and fire turned on in x2 mode.
			var percent = (float)score / _task.Bronze;
			if (_gameParams.IsX2Mode)
			{
				TryToSwitchFire(percent);
			}
			if (score < _task.Bronze)
			{
				lenght = percent * _barLength;
			}
			else
			{
				lenght = _barLength;
				_isMaxProgressBar = true;
			}
			// Keeps the mask at no less than _maskXEmpty, so a zero or very small score leaves it
			// at the empty position.
			lenght = Mathf.Max(lenght, _maskXEmpty);
			_mask.transform.DOLocalMoveX(lenght, 0.3f).SetEase(Ease.OutSine);
		}

		private void OnScoreChanged(int lastValue, int newValue)
		{
			AnimateProgressBar(newValue);
		}
		
		private void TryToSwitchFire(float percent)
		{
			// Percent 0.5 turns the fire on, while exactly 0.1, or 0.8 and above, turn it off. The
			// early return keeps repeated calls from restarting a fade that is already running.
			var isFireActive = percent > 0.1f && percent < 0.8f;
			if (_isFireActive == isFireActive)
			{
				return;
			}
			_isFireActive = isFireActive;
			if (_isFireActive)
			{
				_fire.gameObject.SetActive(true);
				_fire.color = new Color(1, 1, 1, 0);
				DOTween.ToAlpha(() => _fire.color, color => _fire.color = color, 1, 0.5f);
			}
			else
			{
				// The sprite is deactivated only after the fade to zero alpha completes.
				DOTween.ToAlpha(() => _fire.color, color => _fire.color = color, 0, 0.5f).OnComplete(() =>
				{
					_fire.gameObject.SetActive(false);
				});
			}
		}

		#endregion
	}
}
