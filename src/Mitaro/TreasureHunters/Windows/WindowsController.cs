/*
 * Manages a stack of open windows with timed open and close, priority ordering, a shared dimmed
 * background and an input-blocking collider. Opening and closing run as coroutines on the view,
 * and an open waits while a close is in progress, tracked by _isClosing. The last entry of
 * _openedWindows is the shown window; a new window of lower priority than that one is slipped in
 * beneath it without being shown, and is revealed and initialized once the windows above it close.
 * Instances are cached by type and produced through a CreateWindowEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Mitaro.TreasureHunters.Windows.ConfirmSocial;
using Mitaro.TreasureHunters.Windows.EventHandlers;
using Mitaro.TreasureHunters.Windows.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows
{
    public class WindowsController : IWindowsController, IInitializable
    {
        private readonly WindowsView _view;

        private Coroutine _backgroundCoroutine;
        private bool _isClosing;
        private Coroutine _closeCoroutine;
        private Coroutine _openCoroutine;
        
        /// <summary>
        /// Ordered bottom to top; the last element is the visible window.
        /// </summary>
        private List<IWindowController> _openedWindows = new List<IWindowController>();
        /// <summary>
        /// Types whose open coroutine is still pending, so repeated OpenWindow calls for them are
        /// ignored.
        /// </summary>
        private List<WindowType> _requestedWindows = new List<WindowType>();
        /// <summary>
        /// Instances by type, reused by CreateWindow until destroyed or cleared.
        /// </summary>
        private List<BaseWindow> _createdWindows = new List<BaseWindow>();
        /// <summary>
        /// Latest params per type, kept so a window queued beneath the top can be initialized when
        /// it surfaces.
        /// </summary>
        private Dictionary<WindowType, BaseWindowParams> _windowsParams = new Dictionary<WindowType, BaseWindowParams>();

        public WindowsController(WindowsView view)
        {
            _view = view;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<CheckTopPanels>();
            EventSubscriptions.Add<CreateWindowEventHandler>();
            // Places the background relative to the position windows open at, shifted with
            // AddZ(5).
            _view.Background.transform.localPosition = _view.InitWindowPosition.AddZ(5);
        }
        
        public void CreateInactiveWindow(WindowType windowType)
        {
            // A type already in the cache is left as it is; otherwise the window is built now and
            // deactivated so a later open reuses it.
            if (_createdWindows.Any(w => w.WindowType == windowType))
            {
                return;
            }
            BaseWindow window = CreateWindow(windowType);
            window.gameObject.SetActive(false);
        }

        public void OpenWindow(WindowType windowType, BaseWindowParams @params = null)
        {
            // A type already in the stack or awaiting its coroutine is not opened twice, and the
            // new params are dropped.
            if (IsWindowOpened(windowType) || IsWindowRequested(windowType))
            {
                return;
            }
            
            _requestedWindows.Add(windowType);

            if (!_windowsParams.ContainsKey(windowType))
            {
                _windowsParams.Add(windowType, null);
            }
            
            _windowsParams[windowType] = @params;
                        
            _openCoroutine = _view.StartCoroutine(OpenWindowCoroutine(windowType, @params));
        }
        
        public void CloseWindow(WindowType windowType, bool isOpenLastFormQueue = true, bool destroy = false)
        {
            _closeCoroutine = _view.StartCoroutine(CloseWindowCoroutine(windowType, isOpenLastFormQueue, destroy));
        }

        public bool IsAnyWindowOpened()
        {
            return _openedWindows.Count > 0;
        }

        public bool IsWindowOpened(WindowType windowType)
        {
            foreach (IWindowController window in _openedWindows)
            {
                if (window.WindowType == windowType)
                {
                    return true;
                }
            }

            return false;
        }

        public void CloseWindowsInstantly()
        {
            if (_closeCoroutine != null)
            {
                _view.StopCoroutine(_closeCoroutine);
            }

            if (_openCoroutine != null)
            {
                _view.StopCoroutine(_openCoroutine);
            }

            // The index is never advanced: each pass removes element 0, so the loop ends when the
            // list is empty.
            for (int i = 0; i < _openedWindows.Count; )
            {
                IWindowController window = _openedWindows[i];
                _openedWindows.Remove(window);
                window.OnClose();
                EventPublisher.Publish(new WindowClosed(window));
                window.HideInstantly();
            }
            
            // The cache is dropped too, so later opens create new instances; _isClosing is reset
            // because a stopped close coroutine may have left it set.
            _requestedWindows.Clear();
            _createdWindows.Clear();
            _view.LockWindowCollider.SetActive(false);
            RefreshBackground();
            _isClosing = false;
        }

        public void DestroyAllWindows()
        {
            if (_openCoroutine != null)
            {
                _view.StopCoroutine(_openCoroutine);
                _openCoroutine = null;
            }
            
            foreach (IWindowController window in _openedWindows)
            {
                window.Destroy();
            }
            
            _openedWindows.Clear();
            _createdWindows.Clear();
            _requestedWindows.Clear();
            
            Resources.UnloadUnusedAssets();
        }
        
        public void OpenLastFromQueue()
        {
            _view.StartCoroutine(OpenLastFromQueueCoroutine());
        }

        public float GetScaleForWindow()
        {
            // Example: a 1080×1920 screen gives ratio 0.5625, 0 percent and MaxWindowScale;
            // 1536×2048 gives 0.75, 100 percent and MinWindowScale. Narrower screens give negative
            // percents and wider ones exceed 100, both clamped into that range.
            float ratioPercent = GetRatioPercent();
            float scale = _view.MaxWindowScale - (_view.MaxWindowScale - _view.MinWindowScale) * ratioPercent / 100f;
            scale = Mathf.Clamp(scale, _view.MinWindowScale, _view.MaxWindowScale);
            return scale;
        }
        
        public float GetRatioPercent()
        {
            float currentRatio = (float) Screen.width / Screen.height;
            // A 1920×1080 screen gives about 648 percent, which GetScaleForWindow clamps to the
            // minimum scale.
            return (currentRatio - 0.5625f) / 0.1875f * 100f;
        }

        private bool IsWindowRequested(WindowType windowType)
        {
            return _requestedWindows.Contains(windowType);
        }

        private IEnumerator OpenLastFromQueueCoroutine()
        {
            while (_isClosing)
            {
                yield return new WaitForEndOfFrame();
            }

            if (_openedWindows.Count > 0)
            {
                IWindowController window = _openedWindows[_openedWindows.Count - 1];
                window.Show(true);
                
                // A window inserted beneath the top by OpenWindowCoroutine was never initialized;
                // it gets the params stored for its type, a key always present because OpenWindow
                // adds it before starting the coroutine.
                if (!window.IsInitialized)
                {
                    window.Initialize(_windowsParams[window.WindowType]);
                }
                
                window.OnFocus();
                EventPublisher.Publish(new WindowShowed(window));
            }
            
            RefreshBackground();
        }

        private IEnumerator OpenWindowCoroutine(WindowType windowType, BaseWindowParams @params)
        {
            while (_isClosing)
            {
                yield return new WaitForEndOfFrame();
            }

            // Returns the cached instance if one exists; it is then positioned and hidden at once
            // so it starts hidden before any Show.
            BaseWindow window = CreateWindow(windowType);
            window.SetLocalPosition(_view.InitWindowPosition);
            
            window.HideInstantly();

            if (_openedWindows.Count > 0)
            {
                IWindowController lastOpenedWindow = _openedWindows[_openedWindows.Count - 1];
                int lastPriority = GetWindowPriority(lastOpenedWindow.WindowType);
                int currentPriority = GetWindowPriority(windowType);
                // Equal or higher priority replaces the top: input is locked while the old top
                // hides for 0.5 seconds, then the new window is shown and initialized. Example:
                // with top priority 3, a new window of 5 opens now; with top 5, a new window of 3
                // is inserted just below the top, stays hidden and uninitialized, and its request
                // is cleared.
                if (lastPriority <= currentPriority)
                {
                    _view.LockWindowCollider.SetActive(true);
                    lastOpenedWindow.Show(false);
                    EventPublisher.Publish(new WindowHidden(lastOpenedWindow));
                    yield return new WaitForSeconds(0.5f); 
                    _view.LockWindowCollider.SetActive(false);
                    window.Show(true);
                    window.Initialize(@params);
                    EventPublisher.Publish(new WindowShowed(window));
                }
                else
                {
                    _requestedWindows.Remove(windowType);
                    _openedWindows.Insert(_openedWindows.Count - 1, window);
                    RefreshBackground();
                    yield break;
                }
            }
            else
            {
                window.Show(true);
                window.Initialize(@params);
                EventPublisher.Publish(new WindowShowed(window));
            }
            
            _requestedWindows.Remove(windowType);
            _openedWindows.Add(window);
            RefreshBackground();
        }

        private IEnumerator CloseWindowCoroutine(WindowType windowType, bool isOpenLastFromQueue, bool destroy)
        {
            // Nothing happens if the type is not in the stack or the window currently refuses user
            // closing.
            IWindowController window = GetOpenedWindow(windowType);
            if (window == null || !window.IsUserCanCloseWindow)
            {
                yield break;
            }
            
            _openedWindows.Remove(window);
            _view.LockWindowCollider.SetActive(true);
            
            window.Show(false);
            EventPublisher.Publish(new WindowHidden(window));
            
            // Set after the window leaves the list and starts hiding; open coroutines wait on it
            // through the 0.5-second hide.
            _isClosing = true;
            
            yield return new WaitForSeconds(0.5f);
            
            window.OnClose();
            
            if (destroy)
            {
                window.Destroy();
                // Dropping it from the cache makes the next open of this type create a new
                // instance.
                _createdWindows.RemoveAll(w => w.WindowType == windowType);
            }

            _isClosing = false;
            _view.LockWindowCollider.SetActive(false);

            // Reveals the new top window after the close, or only refreshes the background when
            // none are left.
            if (isOpenLastFromQueue)
            {
                OpenLastFromQueue();
            }
            EventPublisher.Publish(new WindowClosed(window));
        }

        private BaseWindow CreateWindow(WindowType windowType)
        {
            BaseWindow window = _createdWindows.FirstOrDefault(w => w.WindowType == windowType);
            if (window != null)
            {
                return window;
            }

            // The result is read right after Publish returns, so the handler must invoke onCreated
            // during Publish for window to be set.
            Action<BaseWindow> onCreated = createdWindow => { window = createdWindow; };
            EventPublisher.Publish(new CreateWindowEvent(windowType, onCreated));
            _createdWindows.Add(window);
            return window;
        }
        
        private IWindowController GetOpenedWindow(WindowType windowType)
        {
            foreach (IWindowController window in _openedWindows)
            {
                if (window.WindowType == windowType)
                {
                    return window;
                }
            }

            return null;
        }

        private void RefreshBackground()
        {
            // Stopping the previous run means only the latest open or closed state drives the
            // fade.
            if (_backgroundCoroutine != null)
            {
                _view.StopCoroutine(_backgroundCoroutine);
            }
            
            _backgroundCoroutine = _view.StartCoroutine(RefreshBackgroundCoroutine());
        }

        private IEnumerator RefreshBackgroundCoroutine()
        {
            // The open state is sampled once at the start; the background's collider is enabled
            // only while windows are open.
            bool isWindowsOpened = _openedWindows.Count != 0;
            
            _view.Background.GetComponent<BoxCollider>().enabled = isWindowsOpened;
            
            // With no windows the fade-out waits 0.05 seconds, and AllWindowsClosed is published
            // after it starts.
            if (!isWindowsOpened)
            {
                yield return new WaitForSeconds(0.05f);
            }

            if (isWindowsOpened)
            {
                FadeController.TintColorFadeIn(_view.Background.gameObject, 0.1f, new Color(0, 0, 0, 0.3f), Ease.Linear);
            }
            else
            {
                FadeController.TintColorFadeOut(_view.Background.gameObject, 0.1f, null);
            }

            if (!isWindowsOpened)
            {
                EventPublisher.Publish(new AllWindowsClosed());
            }
        }
        
        /// <summary>
        /// The first matching entry in the view's priority list wins; unlisted types use
        /// DefaultWindowPriority.
        /// </summary>
        private int GetWindowPriority(WindowType window)
        {
            foreach (WindowsView.WindowPriorityData windowPriorityData in _view.WindowsPriority)
            {
                if (windowPriorityData.WindowType == window)
                {
                    return windowPriorityData.Priority;
                }
            }

            return _view.DefaultWindowPriority;
        }
    }
}
