/*
 * Shows score progress on every level type except MetaworldV2, which is the choice ScoreInstaller
 * makes. It uses a numeric label, a sliding mask and three star animators. Initialize stores the
 * params and task, hides the normal-level group on PayWall levels, and subscribes to
 * ScoreChangedSignal; OnDestroy unsubscribes. On each change, the bar length is scaled against the
 * first threshold the score has not reached yet, and a star plays when the change crosses its
 * threshold.
 */
using DG.Tweening;
using Mitaro.TreasureHunters.Game.Cameras;
using Mitaro.TreasureHunters.Game.Score.Signals;
using Mitaro.TreasureHunters.Game.Task;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Score
{
	public class ProgressBar : MonoBehaviour, IProgressBar
	{
		#region Inject

		[Inject]
		private ScoreChangedSignal _scoreChangedSignal;

		#endregion

		#region Inspector

		[SerializeField]
		private TextMeshController _scoreText;

		[SerializeField]
		private tk2dSpriteAnimator _bronzeStarAnimator;

		[SerializeField]
		private tk2dSpriteAnimator _silverStarAnimator;

		[SerializeField]
		private tk2dSpriteAnimator _goldStarAnimator;

		[SerializeField]
		private int _bronzeProgressBarLength;

		[SerializeField]
		private int _silverProgressBarLength;

		[SerializeField]
		private int _goldProgressBarLength;

		[SerializeField]
		private GameObject _normalLevelGroup;

		[SerializeField]
		private GameObject _mask;

		[SerializeField]
		private float _maskXEmpty;

		#endregion

		#region Private Fields
		
		private GameParams _gameParams;

		private TaskData _task;

		private bool _isMaxProgressBar;
		
		/// <summary>
		/// The label text also serves as the tween's current value: the getter parses it back, so
		/// the label must always hold a plain integer.
		/// </summary>
		private int ScoreView
		{
			get => int.Parse(_scoreText.Text);
			set => _scoreText.SetText(value.ToString());
		}
		
		#endregion

		#region Public methods

		public void Initialize(GameParams gameParams, TaskData task)
		{
			gameObject.SetActive(true);
			_gameParams = gameParams;
			_task = task;
			
			_normalLevelGroup.SetActive(_gameParams.LevelType != LevelType.PayWall);
			
			_scoreChangedSignal.Event += OnScoreChanged;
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
			DOTween.To(() => ScoreView, (scoreValue) => ScoreView = scoreValue, score, 0.3f).SetEase(Ease.Linear);
			
			if (_isMaxProgressBar)
			{
				return;
			}
			
			var lenght = 0f;
			if (_gameParams.LevelType != LevelType.PayWall)
			{
				// Each band scales against its own threshold and length. Example: Bronze 1000,
				// Silver 3000 and score 1500 give 1500 / 3000 * _silverProgressBarLength.
				if (score < _task.Bronze)
				{
					lenght = (float)score / _task.Bronze * _bronzeProgressBarLength;
				}
				else if (score < _task.Silver)
				{
					lenght = (float)score / _task.Silver * _silverProgressBarLength;
				}
				else if (score < _task.Gold)
				{
					lenght = (float)score / _task.Gold * _goldProgressBarLength;
				}
				else if (score >= _task.Gold)
				{
					// From here on, the bar stays at full gold length and only the label keeps
					// tweening.
					lenght = _goldProgressBarLength;
					_isMaxProgressBar = true;
				}
			}
			else
			{
				// PayWall levels use only the bronze threshold, stretched over the gold length.
				if (score < _task.Bronze)
				{
					lenght = (float)score / _task.Bronze * _goldProgressBarLength;
				}
				else
				{
					lenght = _goldProgressBarLength;
					_isMaxProgressBar = true;
				}
			}
			lenght = Mathf.Max(lenght, _maskXEmpty);
			_mask.transform.DOLocalMoveX(lenght, 0.3f).SetEase(Ease.OutSine);
		}

		private void TryToAnimateStars(int lastScore, int newScore)
		{
			if (_gameParams.LevelType != LevelType.PayWall)
			{
				// A star plays only when this change moves the score from below its threshold to
				// at or above it. One large jump can play several stars, and a star whose
				// threshold was already passed never replays.
				if (lastScore < _task.Bronze && newScore >= _task.Bronze)
				{
					_bronzeStarAnimator.Play("ScoreStar");
				}
				if (lastScore < _task.Silver && newScore >= _task.Silver)
				{
					_silverStarAnimator.Play("ScoreStar");
				}
				if (lastScore < _task.Gold && newScore >= _task.Gold)
				{
					_goldStarAnimator.Play("ScoreStar");
				}
			}
			else if (lastScore < _task.Bronze && newScore >= _task.Bronze)
			{
				// On PayWall levels, crossing bronze plays the gold star, which matches the
				// single-band bar.
				_goldStarAnimator.Play("ScoreStar");
			}
		}

		private void OnScoreChanged(int lastValue, int newValue)
		{
			AnimateProgressBar(newValue);
			TryToAnimateStars(lastValue, newValue);
		}

		#endregion
	}
}
