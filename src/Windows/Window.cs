/*
 * Base class for popup windows. Setup stores the id, hooks the close button, plays the open sound,
 * scales the window in and fires the setup signal. Teardown reverses these steps and scales the
 * window out. When the scale-out animation ends it calls Destroy, which fires the destroyed signal
 * and runs the close callback. A close request goes through WindowsManager by this window's id.
 */
using System;
using Utils;
using Utils.Extensions;
using DG.Tweening;
using UnityEngine;
using Windows.Signals;
using Zenject;
using Sounds;

namespace Windows
{
    public abstract class Window : MonoBeh
    {
        [SerializeField] 
        private tk2dUIItem _closeButtonUiItem;

        [Inject]
        private readonly WindowSetupHasBeenInvoked _windowSetupHasBeenInvoked;

        [Inject]
        private readonly WindowHasBeenDestroyed _windowHasBeenDestroyed;

        [Inject]
        private readonly WindowTeardownHasBeenInvoked _windowTeardownHasBeenInvoked;
        
        private Action _onClosed;
        public WindowId WindowId { get; private set; }

        public virtual void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            WindowId = windowId;

            if (_closeButtonUiItem != null)
            {
                _closeButtonUiItem.OnClick += OnCloseButtonClick;
            }

            SoundsPlayer.Play(SoundId.WindowIn);

            Show(true);

            _windowSetupHasBeenInvoked.Fire(WindowId);
        }

        public virtual void Teardown()
        {
            if (_closeButtonUiItem != null)
            {
                _closeButtonUiItem.OnClick -= OnCloseButtonClick;
            }
            
            SoundsPlayer.Play(SoundId.WindowOut);

            Show(false);

            _windowTeardownHasBeenInvoked.Fire(WindowId);
        }

        public override void Destroy()
        {
            _windowHasBeenDestroyed.Fire(WindowId);
            _onClosed?.Invoke();
            
            base.Destroy();
        }

        /// <summary>
        /// Only one callback is kept; a later call replaces the earlier one.
        /// </summary>
        public void SetOnCloseCallback(Action action)
        {
            _onClosed = action;
        }

        protected virtual void OnCloseButtonClick()
        {
            CloseThisWindow();
        }

        protected virtual ClosingWindowOperation CloseThisWindow()
        {
            return WindowsManager.CloseWindow(WindowId);
        }

        protected virtual void Show(bool value)
        {
            if (value)
            {
                gameObject.SetActive(true);
                // Only X and Y start at zero; Z stays 1, so the 0.5 s OutBack tween grows the
                // window with a slight overshoot.
                transform.localScale = Vector3.zero.SetZ(1);
                transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f).SetEase(Ease.OutBack);
            }
            else
            {
                // Destroy runs only when the 0.4 s scale-out finishes, so the close callback and
                // the destroyed signal come after the animation.
                transform.DOScale(new Vector3(0f, 0f, 1f), 0.4f).SetEase(Ease.InBack).OnComplete(Destroy);
            }
        }
    }
}
