/*
 * Opens and closes modal windows through coroutines run on the view, keeping a stack of opened
 * windows with the front one last. Requests for a type that is already open or requested are
 * ignored. A missing window is created by publishing a request event whose callback registers it.
 * A new window whose priority is at least the front's hides the front for 0.5 s and takes its
 * place, while a lower-priority window is slotted just behind it. Closing hides and destroys the
 * window and by default reshows the new front. Each change refreshes the dimmed background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Windows;
using UnityEngine;
using Object = UnityEngine.Object;

public class WindowsController : IWindowsController, Zenject.IInitializable
{
	private readonly WindowsView _view;
	
	private Coroutine _backgroundCoroutine;
	
	private readonly Dictionary<WindowType, IWindowController> _createdWindows = new Dictionary<WindowType, IWindowController>();
	private readonly List<IWindowController> _openedWindows = new List<IWindowController>();
	/// <summary>
	/// Holds types from OpenWindow until their open coroutine ends, which blocks duplicate requests
	/// meanwhile.
	/// </summary>
	private readonly List<WindowType> _requestedWindows = new List<WindowType>();
	/// <summary>
	/// Keeps the latest params per type so a window placed behind the front can be initialized
	/// later.
	/// </summary>
	private readonly Dictionary<WindowType, BaseWindowParams> _windowsParams = new Dictionary<WindowType, BaseWindowParams>();

	/// <summary>
	/// True during the 0.5 s close wait. Open coroutines wait on it before acting.
	/// </summary>
	private bool _isClosing;
	
	private Coroutine _closeCoroutine;
	private Coroutine _openCoroutine;

	public WindowsController(WindowsView view)
	{
		_view = view;
	}

	public void Initialize()
	{
		EventSubscriptions.Add<EventHandlers.WindowsEventHandlers.CheckTopPanels>();
		EventSubscriptions.Add<EventHandlers.WindowsEventHandlers.CreateWindow>();

		_view.Background.transform.localPosition = _view.InitWindowPosition.AddZ(5f);
	}
	
	public void OpenWindow(WindowType windowType, BaseWindowParams @params = null)
	{
		if(IsWindowOpened(windowType) || IsWindowRequested(windowType))
		{
			return;
		}
		
		_requestedWindows.Add(windowType);
		if(!_windowsParams.ContainsKey(windowType))
		{
			_windowsParams.Add(windowType, null);
		}
		
		_windowsParams[windowType] = @params;
		
		_openCoroutine = _view.StartCoroutine(OpenWindowCoroutine(windowType, @params));
	}

	public void CloseWindow(WindowType windowType, bool isOpenLastFormQueue = true)
	{
		// The coroutine does nothing if the window is not open or the user cannot close it.
		_closeCoroutine = _view.StartCoroutine(CloseWindowCoroutine(windowType, isOpenLastFormQueue));
	}

	public bool IsAnyWindowOpened()
	{
		return _openedWindows.Count > 0;
	}

	public bool IsWindowOpened(WindowType windowType)
	{
		foreach(var window in _openedWindows)
		{
			if(window.WindowType == windowType)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Hides every opened window without destroying it, so the instances stay in _createdWindows
	/// for reuse.
	/// </summary>
	public void CloseWindowsInstantly()
	{
		if(_closeCoroutine != null)
		{
			_view.StopCoroutine(_closeCoroutine);
		}
		
		if(_openCoroutine != null)
		{
			_view.StopCoroutine(_openCoroutine);
		}
		
		while(_openedWindows.Count > 0)
		{
			var window = _openedWindows[0];
			_openedWindows.Remove(window);
			window.OnClose();
			window.HideInstantly();
		}
		
		_requestedWindows.Clear();
		
		_view.LockWindowCollider.SetActive(false);
		RefreshBackground();
		_isClosing = false;
	}

	public void DestroyAllWindows()
	{
		if(_openCoroutine != null)
		{
			_view.StopCoroutine(_openCoroutine);
			_openCoroutine = null;
		}

		foreach(var window in _createdWindows)
		{
			window.Value.Destroy();
		}
		
		_createdWindows.Clear();
		_openedWindows.Clear();
		_requestedWindows.Clear();
		
		Resources.UnloadUnusedAssets();
	}

	public void OpenLastFromQueue()
	{
		_view.StartCoroutine(OpenLastFromQueueCoroutine());
	}

	/// <summary>
	/// The scale runs from MaxWindowScale at 0% to MinWindowScale at 100% and is clamped for ratios
	/// outside that span.
	/// </summary>
	public float GetScaleForWindow()
	{
		var percent = GetRatioPercent();
		var result = (_view.MaxWindowScale) - ((_view.MaxWindowScale - _view.MinWindowScale) * percent / 100f);
		result = Mathf.Clamp(result, _view.MinWindowScale, _view.MaxWindowScale);

		return result;
	}

	public float GetRatioPercent()
	{
		var ratio = (float)Screen.width / (float)Screen.height;
		
		// A 9:16 screen (0.5625) gives 0% and a 3:4 screen (0.75) gives 100%. A ratio of 0.65625
		// gives 50%, which is midway between the scales.
		return ((ratio - 0.5625f) / 0.1875f) * 100f;
	}

	private bool IsWindowRequested(WindowType windowType)
	{
		return _requestedWindows.Contains(windowType);
	}

	private IEnumerator OpenLastFromQueueCoroutine()
	{
		while(_isClosing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if(_openedWindows.Count > 0)
		{
			var openedWindow = _openedWindows[_openedWindows.Count - 1];
			openedWindow.Show(true);
			
			// A window slotted behind the front was never initialized, so it gets its stored
			// params when it comes to the front.
			if(!openedWindow.IsInitialized)
			{
				openedWindow.Initialize(_windowsParams[openedWindow.WindowType]);
			}
			
			openedWindow.OnFocus();
			EventPublisher.Publish(new Events.WindowsEvents.WindowShowed(openedWindow));
		}
		
		RefreshBackground();
	}

	private IEnumerator OpenWindowCoroutine(WindowType windowType, BaseWindowParams @params)
	{
		while(_isClosing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// The lookup below needs OnWindowCreated to have registered the window before CreateWindow
		// returns.
		if(!_createdWindows.ContainsKey(windowType))
		{
			CreateWindow(windowType);
		}

		var window = _createdWindows[windowType];
		window.SetLocalPosition(_view.InitWindowPosition);
		window.HideInstantly();
		var isBehindTop = false;
		
		if(_openedWindows.Count > 0)
		{
			var lastOpenedWindow = _openedWindows[_openedWindows.Count - 1];

			var lastPriority = GetWindowPriority(lastOpenedWindow.WindowType);
			var currentPriority = GetWindowPriority(windowType);
			// Front priority 2 and new priority 3 put the new window on top. Front 3 and new 2 put
			// it behind the front.
			if(lastPriority <= currentPriority)
			{
				// Blocks input while the front window hides over 0.5 s.
				_view.LockWindowCollider.SetActive(true);

				lastOpenedWindow.Show(false);
				EventPublisher.Publish(new Events.WindowsEvents.WindowHidden(lastOpenedWindow));
			
				yield return new WaitForSeconds(0.5f);
			
				_view.LockWindowCollider.SetActive(false);
			
				window.Show(true);
				window.Initialize(@params);
				EventPublisher.Publish(new Events.WindowsEvents.WindowShowed(window));
			}
			else
			{
				// Not shown or initialized now. OpenLastFromQueue does that once this window
				// becomes the front.
				isBehindTop = true;
			}
		}
		else
		{
			window.Show(true);	
			window.Initialize(@params);
			
			EventPublisher.Publish(new Events.WindowsEvents.WindowShowed(window));
		}
		
		_requestedWindows.Remove(windowType);
		if(isBehindTop)
		{
			// Inserted one below the last entry, directly under the front window.
			_openedWindows.Insert(_openedWindows.Count - 1, window);
		}
		else
		{
			_openedWindows.Add(window);
		}

		RefreshBackground();
	}

	private IEnumerator CloseWindowCoroutine(WindowType windowType, bool isOpenLastFromQueue)
	{
		var window = GetOpenedWindow(windowType);
		if((window == null) || !window.IsUserCanCloseWindow)
		{
			yield break;
		}

		// Removed from the stack before the hide animation, so checks during the wait already
		// treat it as closed.
		_openedWindows.Remove(window);
		
		_view.LockWindowCollider.SetActive(true);

		window.Show(false);
		EventPublisher.Publish(new Events.WindowsEvents.WindowHidden(window));

		_isClosing = true;

		yield return new WaitForSeconds(0.5f);
		
		window.OnClose();
		
		_isClosing = false;
		
		_view.LockWindowCollider.SetActive(false);
		
		if(isOpenLastFromQueue)
		{
			OpenLastFromQueue();
		}
		
		EventPublisher.Publish(new Events.WindowsEvents.WindowClosed(window));
		
		// Destroyed after closing, so a later open of this type creates a fresh instance.
		_createdWindows.Remove(windowType);
		window.Destroy();
		Resources.UnloadUnusedAssets();
	}

	private void CreateWindow(WindowType windowType)
	{
		EventPublisher.Publish(new Events.WindowsEvents.WindowRequested(windowType, OnWindowCreated));
	}

	private void OnWindowCreated(WindowType windowType, GameObject instance)
	{
		var windowController = instance.GetComponent<BaseWindow>();
		
		_createdWindows.Add(windowType, windowController);
	}

	private IWindowController GetOpenedWindow(WindowType windowType)
	{
		foreach (var window in _openedWindows)
		{
			if(window.WindowType == windowType)
			{
				return window;
			}
		}
		
		return null;
	}
	
	private void RefreshBackground()
	{
		// Stops the previous refresh so only the latest opened state is applied.
		if(_backgroundCoroutine != null)
		{
			_view.StopCoroutine(_backgroundCoroutine);
		}
		
		_backgroundCoroutine = _view.StartCoroutine(RefreshBackgroundCoroutine());
	}
	
	private IEnumerator RefreshBackgroundCoroutine()
	{
		var isWindowsOpened = _openedWindows.Count > 0;
		
		_view.Background.GetComponent<BoxCollider>().enabled = isWindowsOpened;

		// The collider changes at once, but fade-out and AllWindowsClosed wait 0.05 s, so a quick
		// reopen can cancel them through RefreshBackground.
		if(!isWindowsOpened)
		{
			yield return new WaitForSeconds(0.05f);
		}
		
		if(isWindowsOpened)
		{
			FadeController.BackgroundFadeIn(_view.Background.gameObject, 0.1f, new Color(0f, 0f, 0f, 0.3f));
		}
		else
		{
			FadeController.BackgroundFadeOut(_view.Background.gameObject, 0.1f);
		}
		
		if(!isWindowsOpened)
		{
			EventPublisher.Publish(new Events.AllWindowsClosed());
		}
	}
	
	private int GetWindowPriority(WindowType window)
	{
		foreach (var priority in _view.WindowsPriority)
		{
			if(priority.WindowType == window)
			{
				return priority.Priority;
			}
		}
		
		// Types missing from the view's list use the default priority.
		return _view.DefaultWindowPriority;
	}
}
