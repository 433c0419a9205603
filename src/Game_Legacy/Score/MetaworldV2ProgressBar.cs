/*
 * Drives a single-segment score bar. Initialize stores the star thresholds and subscribes to the
 * score signal. Each score change then writes a "score/target" label and tweens a mask's local X
 * toward the matching fraction of the bar length. Once the score reaches the first-star threshold
 * the bar locks at full length, and later changes only update the text. In x2 mode a marker object
 * is shown and the star animator starts its clip; OnDestroy removes the subscription.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;
using Match3.Models.Seasons.Levels.Stars;
using Game_Legacy.Score.Signals;

namespace Game_Legacy.Score
{
    public class MetaworldV2ProgressBar : MonoBehaviour, IProgressBar
    {
        public Transform Transform => transform;

        [Inject] private ScoreChangedSignal _scoreChangedSignal;

        [SerializeField] private TextMeshController _scoreText;
        [SerializeField] private int _barLength;
        [SerializeField] private GameObject _mask;
        [SerializeField] private float _maskXEmpty;
        [SerializeField] private tk2dSpriteAnimator _starAnimator;
        [SerializeField] private GameObject _x2Text;

        private StarsModel _stars;
        /// <summary>
        /// Set once the bar reaches full length, and never reset, so no further tweens start after
        /// that.
        /// </summary>
        private bool _isMaxProgressBar;
        private bool _isFireActive;

        public void Initialize(GameParams gameParams, StarsModel stars)
        {
            gameObject.SetActive(true);

            _stars = stars;
            
            _scoreChangedSignal += OnScoreChanged;
            
            _x2Text.SetActive(gameParams.IsX2Mode);
            if (gameParams.IsX2Mode)
            {
                _starAnimator.Play("MetaworldStar");
            }
        }

        private void OnDestroy()
        {
            _scoreChangedSignal -= OnScoreChanged;
        }

        private void AnimateProgressBar(int score)
        {
            // The label is written before the lock check, so it keeps counting past the target
            // even when the bar has stopped moving.
            _scoreText.SetText($"{score}/{_stars.FirstStarScore}");

            if (_isMaxProgressBar)
            {
                return;
            }

            float barLength;
            var score_float = (float)score;
            var starsScore_float = (float)_stars.FirstStarScore;

            // Example: FirstStarScore 1000, score 250, _barLength 400 gives k 0.25 and a bar
            // length of 100.
            var k = score_float / starsScore_float;
            if (score < _stars.FirstStarScore)
            {
                barLength = k * _barLength;
            }
            else
            {
                barLength = _barLength;
                _isMaxProgressBar = true;
            }
            
            // Keeps small scores from pulling the mask left of its empty position; a score of 0
            // tweens to _maskXEmpty.
            barLength = Mathf.Max(barLength, _maskXEmpty);
            
            _mask.transform.DOLocalMoveX(barLength, 0.3f).SetEase(Ease.InOutCubic);
        }

        private void OnScoreChanged(int lastValue, int newValue)
        {
            AnimateProgressBar(newValue);
        }
    }
}
