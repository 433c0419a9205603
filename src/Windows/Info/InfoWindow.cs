/*
 * A short message popup that closes on any mouse press or after _timeToClose seconds, whichever
 * comes first. Its width is set between _minWidth and _maxWidth from the windows controller's
 * ratio percentage. It slides in from above and out downwards with tweens. On close it runs the
 * optional callback from InfoWindowParams.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Windows.Info
{
    public class InfoWindow : BaseWindow
    {
        [SerializeField] private float _timeToClose;
        [SerializeField] private TextMeshController _message;
        [SerializeField] private tk2dSlicedSprite _background;
        [SerializeField] private float _maxWidth;
        [SerializeField] private float _minWidth;

        private float _time;
        
        private InfoWindowParams _params;
        
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as InfoWindowParams;
            
            _message.SetText(LangElement.InfoWindowMixer);

            var ratioPercent = _windowsController.GetRatioPercent();

            // For example, with min 400, max 600 and a ratio of 50, the width is 400 − (−200 ×
            // 0.5) = 500.
            var width = Math.Abs(_minWidth - ((_minWidth - _maxWidth) * ratioPercent / 100f));
            
            _background.dimensions = new Vector2(width, _background.dimensions.y);

            // The timer is reset here, so a reused window counts from zero.
            _time = 0;

            StartCoroutine(Timer());
        }
        
        public override void OnClose()
        {
            base.OnClose();
            
            // The callback runs after the base close.
            if (_params.Callback != null)
            {
                _params.Callback();
            }
            
            StopAllCoroutines();
        }
        
        public override void Show(bool value)
        {
            if (value)
            {
                transform.localScale = Vector3.one;
                // Starts 750 units above its place and tweens down to 0 with an overshoot.
                transform.localPosition = transform.localPosition.AddY(750f);

                gameObject.SetActive(true);
                
                _tweener = transform.DOLocalMoveY(0f, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                // Slides down to −750 and finishes the hide through OnHideComplete.
                _tweener = transform.DOLocalMoveY(-750f, 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);

                // Set while the hide tween runs, so clicks and the timer cannot close the window
                // again.
                _isClosing = true;
            }
        }

        private void Update()
        {
            // Any left mouse press or touch closes the window.
            if (Input.GetMouseButtonDown(0) && !_isClosing)
            {
                _windowsController.CloseWindow(WindowType);
            }
        }

        private IEnumerator Timer()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();

                // Adds the frame time each frame, so _time grows by about one per second.
                _time += Time.deltaTime;
                
                if (_time > _timeToClose && !_isClosing)
                {
                    _windowsController.CloseWindow(WindowType);
                    yield break;
                }
            }
        }
    }
}
