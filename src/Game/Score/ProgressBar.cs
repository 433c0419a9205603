/*
 * Default score bar for levels that are not MetaworldV2. It shows the score as a number, tweens a
 * mask across three segments sized to the bronze, silver and gold thresholds, and plays a star
 * animation as each threshold is crossed. PayWall levels hide the normal group. They map progress
 * toward bronze onto the full gold length, and only the gold star plays. Initialize must run
 * before score changes, because it stores params and task and subscribes OnScoreChanged.
 */
using Game.Score.Signals;
using UnityEngine;
using Zenject;
using DG.Tweening;

namespace Game.Score {
    public class ProgressBar : MonoBehaviour, IProgressBar {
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
        private TaskData _task;
        private bool _isMaxProgressBar;

        /// <summary>
        /// The getter parses the displayed text back into an int; the setter writes the score as
        /// plain digits.
        /// </summary>
        private int ScoreView {
            get {
                return int.Parse(_scoreText.Text);
            }
            set {
                _scoreText.SetText(value.ToString());
            }
        }

        public void Initialize(GameParams gameParams, TaskData task) {
            gameObject.SetActive(true);
            _gameParams = gameParams;
            _task = task;
            // The normal-level group is hidden only on PayWall levels.
            _normalLevelGroup.SetActive(_gameParams.LevelType != LevelType.PayWall); 
            _scoreChangedSignal.Event += OnScoreChanged;
        }
 
        private void OnDestroy() {
            _scoreChangedSignal.Event -= OnScoreChanged;
        }
    
        private void AnimateProgressBar(int score) {
            this.ScoreView = score;
            if (_isMaxProgressBar) {
                return;
            }
            
            float value = 0;
            if (_gameParams.LevelType != LevelType.PayWall) {
                // Each range places the bar at the score's fraction of the next threshold times
                // that segment's length, which assumes bronze, silver and gold ascend. For
                // example, with silver 2000 and a silver length of 300, a score of 1500 gives 225.
                if (score < _task.Bronze) {
                    value = (float) score / (float) _task.Bronze * _bronzeProgressBarLength;
                    
                } else if (score < _task.Silver) {
                    value = (float) score / (float) _task.Silver * _silverProgressBarLength;

                } else if (score < _task.Gold) {
                    value = (float) score / (float) _task.Gold * _goldProgressBarLength;

                } else if (score >= _task.Gold) {
                    value = _goldProgressBarLength;
                    _isMaxProgressBar = true;
                }
            } else {
                if (score < _task.Bronze) {
                    // On PayWall levels only bronze counts. For example, 500 of a bronze of 1000
                    // with a gold length of 400 gives 200.
                    value = (float) score / (float) _task.Bronze * _goldProgressBarLength;
                    
                } else {
                    value = _goldProgressBarLength;
                    _isMaxProgressBar = true;
                }
            }
            
            value = Mathf.Max(value, _maskXEmpty);
            _mask.transform.DOLocalMoveX(value, 0.3f).SetEase(Ease.InOutCubic);
        }
        
        private void TryToAnimateStars(int lastScore, int newScore) {
            if (_gameParams.LevelType != LevelType.PayWall) {
                // Each check compares the old and new score, so a star plays once when its
                // threshold is crossed. A single large gain can cross several thresholds and play
                // several stars.
                if (lastScore < _task.Bronze && newScore >= _task.Bronze) {
                    _bronzeStarAnimator.Play("ScoreStar");
                }
                if (lastScore < _task.Silver && newScore >= _task.Silver) {
                    _silverStarAnimator.Play("ScoreStar");
                }
                if (lastScore < _task.Gold && newScore >= _task.Gold) {
                    _goldStarAnimator.Play("ScoreStar");
                }
            } else {
                if (lastScore < _task.Bronze && newScore >= _task.Bronze) {
                    _goldStarAnimator.Play("ScoreStar");
                }
            }
        }

        private void OnScoreChanged(int lastValue, int newValue) {
            AnimateProgressBar(newValue);
            // The bar is moved first and then the stars are checked, both from the same old and
            // new values fired by ScoreController.
            TryToAnimateStars(lastValue, newValue);
        }

    }
}
