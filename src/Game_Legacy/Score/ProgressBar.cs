/*
 * Drives a three-stage score bar with bronze, silver and gold stars. Initialize stores the level
 * params and star thresholds, then subscribes to the score signal. Each score change first
 * retargets the mask's local X and then plays the star clip for every threshold crossed. On
 * PayWall levels the normal-level group is hidden, the bar is one stage running to the gold length
 * against the first-star threshold, and only the gold star animates. Both handlers read
 * _gameParams and _stars, so Initialize must run before any score signal fires.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;
using Match3.Models.Seasons.Levels.Stars;
using Game_Legacy.Score.Signals;

namespace Game_Legacy.Score
{
    public class ProgressBar : MonoBehaviour, IProgressBar
    {
        public Transform Transform => transform;

        [Inject] private ScoreChangedSignal _scoreChangedSignal;
        
        [SerializeField] private TextMeshController _scoreText;
        [SerializeField] private tk2dSpriteAnimator _bronzeStarAnimator;
        [SerializeField] private tk2dSpriteAnimator _silverStarAnimator;
        [SerializeField] private tk2dSpriteAnimator _goldStarAnimator;
        [SerializeField] private int _bronzeProgressBarLength;
        [SerializeField] private int _silverProgressBarLength;
        [SerializeField] private int _goldProgressBarLength;
        [SerializeField] private GameObject _normalLevelGroup;
        [SerializeField] private GameObject _mask;
        [SerializeField] private float _maskXEmpty;
        
        private GameParams _gameParams;
        private StarsModel _stars;

        /// <summary>
        /// Set when the bar reaches its final length; later score changes only rewrite the text.
        /// </summary>
        private bool _isMaxProgressBar;

        public void Initialize(GameParams gameParams, StarsModel stars)
        {
            gameObject.SetActive(true);

            _gameParams = gameParams;
            _stars = stars;
            
            _normalLevelGroup.SetActive(_gameParams.LevelType != Legacy.LevelType.PayWall);
            _scoreChangedSignal += OnScoreChanged;
        }

        private void OnDestroy()
        {
            _scoreChangedSignal -= OnScoreChanged;
        }

        private void AnimateProgressBar(int score)
        {
            _scoreText.SetText(score.ToString());

            if (_isMaxProgressBar)
            {
                return;
            }

            var progressBarLength = 0f;
            // Normal levels map the score piecewise and linearly: each span between two thresholds
            // stretches over the span between the two matching serialized lengths, so the star
            // marks sit at the bronze, silver and gold lengths.
            if (_gameParams.LevelType != Legacy.LevelType.PayWall)
            {
                if (score < _stars.FirstStarScore)
                {
                    progressBarLength = ((float)score / _stars.FirstStarScore) * _bronzeProgressBarLength;
                }
                else if (score < _stars.SecondStarScore)
                {
                    // Example: thresholds 1000/2000/3000, lengths 100/250/400, score 1500 gives
                    // 100 + 0.5 × 150 = 175.
                    progressBarLength = _bronzeProgressBarLength +
                                        ((float)(score - _stars.FirstStarScore) /
                                         (_stars.SecondStarScore - _stars.FirstStarScore)) *
                                        (_silverProgressBarLength - _bronzeProgressBarLength);
                }
                else if (score < _stars.ThirdStarScore)
                {
                    progressBarLength = _silverProgressBarLength +
                                        ((float)(score - _stars.SecondStarScore) /
                                         (_stars.ThirdStarScore - _stars.SecondStarScore)) *
                                        (_goldProgressBarLength - _silverProgressBarLength);
                }
                else if (score >= _stars.ThirdStarScore)
                {
                    progressBarLength = _goldProgressBarLength;
                    _isMaxProgressBar = true;
                }
            }
            else
            {
                // PayWall levels use one segment, from zero up to the first threshold, spread over
                // the whole gold length.
                if (score < _stars.FirstStarScore)
                {
                    progressBarLength = ((float)score / _stars.FirstStarScore) * _goldProgressBarLength;
                }
                else
                {
                    progressBarLength = _goldProgressBarLength;
                    _isMaxProgressBar = true;
                }
            }
            
            // Scores that map below the empty position still leave the mask at _maskXEmpty.
            progressBarLength = Mathf.Max(progressBarLength, _maskXEmpty);
            
            _mask.transform.DOLocalMoveX(progressBarLength, 0.3f).SetEase(Ease.InOutCubic);
        }

        /// <summary>
        /// A star plays only when this change crosses its threshold from below. A single jump can
        /// play several stars (900 → 2100 with thresholds 1000/2000 plays bronze and silver), and
        /// changes that stay above a threshold never replay it.
        /// </summary>
        private void TryToAnimateStars(int lastScore, int newScore)
        {
            if (_gameParams.LevelType != Legacy.LevelType.PayWall)
            {
                if (lastScore < _stars.FirstStarScore && newScore >= _stars.FirstStarScore)
                {
                    _bronzeStarAnimator.Play("ScoreStar");
                }

                if (lastScore < _stars.SecondStarScore && newScore >= _stars.SecondStarScore)
                {
                    _silverStarAnimator.Play("ScoreStar");
                }

                if (lastScore < _stars.ThirdStarScore && newScore >= _stars.ThirdStarScore)
                {
                    _goldStarAnimator.Play("ScoreStar");
                }
            }
            else
            {
                if (lastScore < _stars.FirstStarScore && newScore >= _stars.FirstStarScore)
                {
                    _goldStarAnimator.Play("ScoreStar");
                }
            }
        }

        private void OnScoreChanged(int lastValue, int newValue)
        {
            AnimateProgressBar(newValue);
            TryToAnimateStars(lastValue, newValue);
        }
    }
}
