/*
 * Short-lived message window that slides in from above and closes itself after a set time or on
 * any click. When it closes it runs the caller's callback. Initialize sizes the background from
 * the controller's ratio and starts the Timer coroutine; Show animates the window in and out;
 * OnClose invokes the callback and stops the timer.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Windows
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
            float ratio = _windowsController.GetRatioPercent();
            // Interpolates between _minWidth at ratio 0 and _maxWidth at 100: with min 400, max
            // 600 and ratio 50, 400 - (-200 * 50 / 100) = 500.
            float newWidth = Math.Abs(_minWidth - ((_minWidth - _maxWidth) * ratio / 100));
            _background.dimensions = new Vector2(newWidth, _background.dimensions.y);
            _time = 0f;
            StartCoroutine(Timer());
        }

        public override void OnClose()
        {
            base.OnClose();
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
                // Starts 750 units above its place so the tween can drop it to y 0 with an
                // overshooting ease.
                transform.localPosition = transform.localPosition.AddY(750);
                gameObject.SetActive(true);
                _tweener = transform.DOLocalMoveY(0, 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                _tweener = transform.DOLocalMoveY(-750, 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
                // Set here so that Update and Timer don't request a second close while the hide
                // tween runs.
                _isClosing = true;
            }
        }

        private void Update()
        {
            // Any press of the primary mouse button or a tap anywhere dismisses the window.
            if (Input.GetMouseButtonDown(0) && !_isClosing)
            {
                _windowsController.CloseWindow(WindowType, true);
            }
        }

        private IEnumerator Timer()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                // Accumulates time since Initialize reset _time, checked once per frame after
                // rendering.
                _time += Time.deltaTime;
                if (_time > _timeToClose && !_isClosing)
                {
                    _windowsController.CloseWindow(WindowType, true);
                    yield break;
                }
            }
        }
    }

    public class InfoWindowParams : BaseWindowParams
	{
		public InfoWindowType WindowType;
		public Action Callback;

		public InfoWindowParams(InfoWindowType windowType, Action callback)
		{
			WindowType = windowType;
            Callback = callback;
		}
	}
}
