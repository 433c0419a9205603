/*
 * Shows progress toward the bronze score on MetaworldV2 levels. It displays "score/bronze" text
 * and tweens a mask along the bar. In X2 mode it also fades a fire sprite in and out. Initialize
 * must run before any score change: it stores the params and task and subscribes OnScoreChanged,
 * which then drives AnimateProgressBar for every new score.
 */
using Game.Score.Signals;
using Metaworld;
using UnityEngine;
using Zenject;
using DG.Tweening;

namespace Game.Score {
    public class MetaworldV2ProgressBar : MonoBehaviour, IProgressBar {
        [Inject] private ScoreChangedSignal _scoreChangedSignal;
        [Inject] private IMetaworldController _metaworldController;

        [SerializeField] private TextMeshController _scoreText;
        [SerializeField] private int _barLength;
        [SerializeField] private GameObject _mask;
        [SerializeField] private float _maskXEmpty;  
        [SerializeField] private tk2dSprite _fire;
        [SerializeField] private GameObject _x2Text;

        private GameParams _gameParams;
        private TaskData _task;
        /// <summary>
        /// Once the bar is full it stops moving, but the text keeps updating.
        /// </summary>
        private bool _isMaxProgressBar;

        /// <summary>
        /// The setter rewrites the text on every assignment, pairing the score with the bronze
        /// target, for example "750/1000".
        /// </summary>
        private int ScoreValueForTweener {
            get {
                return _scoreValueForTweener;
            }
            set {
                _scoreValueForTweener = value;
                _scoreText.SetText(string.Format("{0}/{1}", _scoreValueForTweener, _task.Bronze));
            }
        }
        private int _scoreValueForTweener;

        private bool _isFireActive;

        public void Initialize(GameParams gameParams, TaskData task) {
            gameObject.SetActive(true);
            _gameParams = gameParams;
            _task = task;
            _scoreChangedSignal.Event += OnScoreChanged;
            _x2Text.SetActive(gameParams.IsX2Mode);
        }
 
        private void OnDestroy() {
            _scoreChangedSignal.Event -= OnScoreChanged;
        }
    
        private void AnimateProgressBar(int score) {
            ScoreValueForTweener = score;
            if (_isMaxProgressBar) {
                return;
            }
            
            float value = 0;
            // The fraction of bronze reached, which can exceed 1. For example, 1500 against a
            // bronze of 1000 gives 1.5.
            var percentage = (float) score / (float) _task.Bronze; 

            if (_gameParams.IsX2Mode) { 
                TryToSwitchFire(percentage);
            }

            if (score < _task.Bronze) {
                // Below bronze, the bar position scales linearly. For example, a score of 250 with
                // bronze 1000 and a bar length of 200 gives 50.
                value = percentage * _barLength;
            } else {
                value = _barLength;
                _isMaxProgressBar = true;
            }
            
            // The position never goes below _maskXEmpty, so a score of zero shows the empty
            // position rather than 0.
            value = Mathf.Max(value, _maskXEmpty);
            _mask.transform.DOLocalMoveX(value, 0.3f).SetEase(Ease.InOutCubic);
        }

        private void OnScoreChanged(int lastValue, int newValue) {
            AnimateProgressBar(newValue);
        }
 

        private void TryToSwitchFire(float percent) {
            // The fire shows only strictly between 10% and 80% of bronze. For example, 500/1000 is
            // 0.5 and turns it on, while 900/1000 is 0.9 and turns it off.
            bool shouldBeActive = percent > 0.1f && percent < 0.8f;
            // A fade tween starts only when the wanted state differs from the current one, not on
            // every score change.
            if (shouldBeActive == _isFireActive) {
                return;
            }
            _isFireActive = shouldBeActive;
            if (_isFireActive) {
                _fire.gameObject.SetActive(true);
                _fire.color = new Color(1,1,1,0);
                DOTween.ToAlpha(() => _fire.color, color => _fire.color = color, 1, 0.5f); 
            } else {
                // The sprite is deactivated only after the fade-out completes, so it stays visible
                // while fading.
                DOTween.ToAlpha(() => _fire.color, color => _fire.color = color, 0, 0.5f).OnComplete(() => {
                    _fire.gameObject.SetActive(false);
                });
            }
           
        }
    }
}
