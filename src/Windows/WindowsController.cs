/*
 * Manages stacked windows with coroutines started on WindowsView. Opening waits for any close in
 * progress. It then creates or reuses a window and either shows it on top or, if the current top
 * has higher priority, slots it just below the top. Closing hides the window, waits half a second,
 * and by default shows the new top. Each change ends with RefreshBackground, which sets the
 * dimming background to match.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Windows.EventHandlers;
using Windows.Events;
using Zenject;

namespace Windows
{
	public class WindowsController : IWindowsController, IInitializable
	{
		private readonly WindowsView _view;

		/// <summary>
		/// Only one background fade runs at a time; RefreshBackground stops the one before it.
		/// </summary>
		private Coroutine _backgroundCoroutine;
		/// <summary>
		/// True during a close's half-second wait. Open and reopen coroutines wait frame by frame
		/// while it is true.
		/// </summary>
		private bool      _isClosing;
		private Coroutine _closeCoroutine;
		private Coroutine _openCoroutine;

		/// <summary>
		/// Stack of shown and queued windows. The last item is the topmost window.
		/// </summary>
		private List<IWindowController> _openedWindows   = new List<IWindowController>();
		/// <summary>
		/// Types whose open is still pending, so a second OpenWindow for the same type is ignored.
		/// </summary>
		private List<WindowType>        _requestedWindows = new List<WindowType>();
		/// <summary>
		/// Window instances cached by type and reused by CreateWindow.
		/// </summary>
		private List<BaseWindow>        _createdWindows  = new List<BaseWindow>();

		/// <summary>
		/// Latest params for each type, kept so a window queued under another can be initialized
		/// when it later reaches the top.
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
			EventSubscriptions.Add<Language.EventHandlers.SwitchLanguageWhenRequested>();

			_view.Background.transform.localPosition = _view.InitWindowPosition.AddZ(5);
		}

		/// <summary>
		/// Builds the window and leaves it inactive. Does nothing if an instance of that type is
		/// already cached.
		/// </summary>
		public void CreateInactiveWindow(WindowType windowType)
		{
			if (_createdWindows.Any(w => w.WindowType == windowType))
			{
				return;
			}

			var window = CreateWindow(windowType);

			window.gameObject.SetActive(false);
		}

		/// <summary>
		/// Ignored when the type is already open or pending. New params replace any stored earlier
		/// for that type.
		/// </summary>
		public void OpenWindow(WindowType windowType, BaseWindowParams @params = null)
		{
			if (IsWindowOpened(windowType) ||
				IsWindowRequested(windowType))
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

		/// <summary>
		/// isOpenLastFormQueue decides whether the next window down is shown afterwards. destroy
		/// also drops the cached instance.
		/// </summary>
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
			foreach (var window in _openedWindows)
			{
				if (window.WindowType == windowType)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Stops the open and close coroutines and empties every list without animation. The loop
		/// always removes the first window, so i stays 0 until the list is empty. Each window still
		/// gets OnClose and a WindowClosed event.
		/// </summary>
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

			var i = 0;
			while(i < _openedWindows.Count)
			{
				var window = _openedWindows[i];
				_openedWindows.Remove(window);
				window.OnClose();
				EventPublisher.Publish(new WindowClosed(window));
				window.HideInstantly();
			}

			_requestedWindows.Clear();
			_createdWindows.Clear();
			_view.LockWindowCollider.SetActive(false);
			RefreshBackground();
			_isClosing = false;
		}

		/// <summary>
		/// Destroys the open windows without close events or animation, clears every list, then
		/// unloads unused assets.
		/// </summary>
		public void DestroyAllWindows()
		{
			if (_openCoroutine != null)
			{
				_view.StopCoroutine(_openCoroutine);
				_openCoroutine = null;
			}

			foreach (var window in _openedWindows)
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

		/// <summary>
		/// Scale falls linearly from MaxWindowScale to MinWindowScale as the ratio percent goes
		/// from 0 to 100, and is then clamped. For example, max 1, min 0.8 and 50 percent give 1 -
		/// 0.2 × 50 / 100 = 0.9.
		/// </summary>
		public float GetScaleForWindow()
		{
			var ratioPercent = GetRatioPercent();
			var scale = _view.MaxWindowScale - ((_view.MaxWindowScale - _view.MinWindowScale) * ratioPercent / 100);
			scale = Mathf.Clamp(scale, _view.MinWindowScale, _view.MaxWindowScale);
			return scale;
		}

		/// <summary>
		/// Maps width / height so that 0.5625 gives 0 and 0.75 gives 100. A ratio of 0.6667 gives
		/// (0.6667 - 0.5625) / 0.1875 × 100 ≈ 55.6. Ratios outside that range go below 0 or above
		/// 100.
		/// </summary>
		public float GetRatioPercent()
		{
			var ratio = (float) Screen.width / Screen.height;

			return (ratio - 0.5625f) / 0.1875f * 100f;
		}

		private bool IsWindowRequested(WindowType windowType)
		{
			return _requestedWindows.Contains(windowType);
		}

		/// <summary>
		/// Waits out any close, then shows the topmost window and focuses it. A window that was
		/// queued below another has never been initialized, so it is initialized here with its
		/// stored params.
		/// </summary>
		private IEnumerator OpenLastFromQueueCoroutine()
		{
			while (_isClosing)
			{
				yield return new WaitForEndOfFrame();
			}

			if (_openedWindows.Count > 0)
			{
				var window = _openedWindows[_openedWindows.Count - 1];
				window.Show();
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

			// CreateWindow may return a cached instance, so the window is reset to the start
			// position and hidden first.
			var window = CreateWindow(windowType);
			window.SetLocalPosition(_view.InitWindowPosition);
			window.HideInstantly();

			if (_openedWindows.Count > 0)
			{
				var lastOpenedWindow = _openedWindows[_openedWindows.Count - 1];
				var lastPriority = GetWindowPriority(lastOpenedWindow.WindowType);
				var currentPriority = GetWindowPriority(windowType);
				// Equal or higher priority than the top: the top is hidden, input is blocked by
				// the lock collider for 0.5 s, then the new window is shown and initialized on
				// top.
				if (lastPriority <= currentPriority)
				{
					_view.LockWindowCollider.SetActive(true);
					lastOpenedWindow.Show(false);
					EventPublisher.Publish(new WindowHidden(lastOpenedWindow));
					yield return new WaitForSeconds(0.5f);
					_view.LockWindowCollider.SetActive(false);
					window.Show();
					window.Initialize(@params);
					EventPublisher.Publish(new WindowShowed(window));
				}
				else
				{
					// Lower priority, for example 3 under a top of 5: the window is inserted just
					// below the top without being initialized. OpenLastFromQueue shows it once the
					// top closes.
					_requestedWindows.Remove(windowType);
					_openedWindows.Insert(_openedWindows.Count - 1, window);
					RefreshBackground();
					yield break;
				}
			}
			else
			{
				window.Show();
				window.Initialize(@params);
				EventPublisher.Publish(new WindowShowed(window));
			}

			_requestedWindows.Remove(windowType);
			_openedWindows.Add(window);

			RefreshBackground();
		}

		/// <summary>
		/// Does nothing for a window that is not open or that refuses to close. The window leaves
		/// the stack before the wait, so an OpenWindow for it during that wait is accepted and then
		/// waits on _isClosing.
		/// </summary>
		private IEnumerator CloseWindowCoroutine(WindowType windowType, bool isOpenLastFromQueue, bool destroy)
		{
			var window = GetOpenedWindow(windowType);
			if (window == null || !window.IsUserCanCloseWindow)
			{
				yield break;
			}

			_openedWindows.Remove(window);

			_view.LockWindowCollider.SetActive(true);

			window.Show(false);
			EventPublisher.Publish(new WindowHidden(window));

			_isClosing = true;
			yield return new WaitForSeconds(0.5f);

			window.OnClose();
			if (destroy)
			{
				window.Destroy();
				// Dropping the instance from the cache makes the next open create a fresh window.
				_createdWindows.RemoveAll(w => w.WindowType == windowType);
			}

			_isClosing = false;
			_view.LockWindowCollider.SetActive(false);

			if (isOpenLastFromQueue)
			{
				OpenLastFromQueue();
			}

			EventPublisher.Publish(new WindowClosed(window));
		}

		/// <summary>
		/// Returns a cached instance by type if there is one. Otherwise it publishes
		/// CreateWindowEvent and caches whatever the callback hands back. The callback must run
		/// during Publish, or a null window is cached and returned.
		/// </summary>
		private BaseWindow CreateWindow(WindowType windowType)
		{
			var window = _createdWindows.FirstOrDefault(w => w.WindowType == windowType);
			if (window != null)
			{
				return window;
			}

			void Callback(BaseWindow createdWindow) { window = createdWindow; }

			EventPublisher.Publish(new CreateWindowEvent(windowType, Callback));

			_createdWindows.Add(window);

			return window;
		}

		private IWindowController GetOpenedWindow(WindowType windowType)
		{
			foreach (var window in _openedWindows)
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
			if (_backgroundCoroutine != null)
			{
				_view.StopCoroutine(_backgroundCoroutine);
			}
			_backgroundCoroutine = _view.StartCoroutine(RefreshBackgroundCoroutine());
		}

		/// <summary>
		/// The open state is captured once at the start. With windows open, the collider is enabled
		/// and a 30% black tint fades in at once. With none open, the collider is disabled, then
		/// after 0.05 s the tint fades out and AllWindowsClosed is published.
		/// </summary>
		private IEnumerator RefreshBackgroundCoroutine()
		{
			var isWindowsOpened = _openedWindows.Count > 0;

			_view.Background.GetComponent<BoxCollider>().enabled = isWindowsOpened;

			if (!isWindowsOpened)
			{
				yield return new WaitForSeconds(0.05f);
			}

			if (isWindowsOpened)
			{
				FadeController.TintColorFadeIn(_view.Background.gameObject, 0.1f, new Color(0, 0, 0, 0.3f));
			}
			else
			{
				FadeController.TintColorFadeOut(_view.Background.gameObject, 0.1f);
			}

			if (!isWindowsOpened)
			{
				EventPublisher.Publish(new AllWindowsClosed());
			}
		}

		/// <summary>
		/// The first matching entry in the view's priority list wins. Types that are not listed get
		/// DefaultWindowPriority.
		/// </summary>
		private int GetWindowPriority(WindowType window)
		{
			foreach (var data in _view.WindowsPriority)
			{
				if (data.WindowType == window)
				{
					return data.Priority;
				}
			}

			return _view.DefaultWindowPriority;
		}
	}
}
