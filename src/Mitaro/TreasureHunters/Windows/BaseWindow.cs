/*
 * Base MonoBehaviour for popup windows that animates them in and out by scale. Show(true)
 * activates the object, plays a sound and tweens scale from zero up to the size the injected
 * windows controller gives; Show(false) tweens down and deactivates on completion, with _isClosing
 * true in between. HideInstantly cancels any running tween and resets the same state at once.
 * Initialize and OnClose only toggle the initialized flag, for subclasses to extend.
 */
using UnityEngine;
using DG.Tweening;
using Mitaro.TreasureHunters.Sound;
using Zenject;

namespace Mitaro.TreasureHunters.Windows
{
	public class BaseWindow : MonoBehaviour, IWindowController
	{
		[SerializeField]
		WindowType _windowType;

		[Inject]
		protected IWindowsController _windowsController;

		protected bool _isClosing;
		protected Tweener _tweener;

		private bool _isInitialized;
		protected bool _isUserCanCloseWindow = true;

		public bool IsInitialized
		{
			get { return _isInitialized; }
		}

		public bool IsUserCanCloseWindow
		{
			get { return _isUserCanCloseWindow; }
		}

		public WindowType WindowType
		{
			get { return _windowType; }
		}

		public virtual void Initialize (BaseWindowParams @params)
		{
			_isInitialized = true;
		}

		public virtual void OnClose()
		{
			_isInitialized = false;
		}

		public virtual void OnFocus()
		{
		}

		public void SetLocalPosition (Vector3 position)
		{
			transform.localPosition = position;
		}

		public virtual void Show (bool value)
		{
			if (value)
			{
				SoundController.Play(SoundType.WindowIn);

				gameObject.SetActive(value);

				// Z stays 1 so only X and Y grow from zero.
				transform.localScale = Vector3.zero.SetZ(1f);

				var scale = _windowsController.GetScaleForWindow();
				// OutBack briefly overshoots the target scale before settling.
				_tweener = transform.DOScale(new Vector3(scale, scale, 1f), 0.5f).SetEase(Ease.OutBack);
			}
			else
			{
				SoundController.Play(SoundType.WindowOut);

				_tweener = transform.DOScale(new Vector3(0f, 0f, 1f), 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
				// Stays true until OnHideComplete or HideInstantly clears it.
				_isClosing = true;
			}
		}

		public void HideInstantly()
		{
			// Kill(false) does not complete the tween, so OnHideComplete never runs here; the
			// lines below reset its state by hand.
			if (_tweener != null)
				_tweener.Kill(false);

			transform.localScale = Vector3.zero.SetZ(1f);
			gameObject.SetActive(false);
			_isClosing = false;
		}

		public void Destroy()
		{
			Destroy(gameObject);
		}

		public TopPanelsSwitcher GetTopPanelsSwitcher()
		{
			return GetComponent<TopPanelsSwitcher>();
		}

		public WindowAnimator GetAnimator()
		{
			return GetComponent<WindowAnimator>();
		}

		private void OnDestroy()
		{
			// Stops the tween from animating this object's transform after the object is
			// destroyed.
			if (_tweener != null)
				_tweener.Kill(false);
		}

		protected virtual void CloseButtonClick()
		{
			_windowsController.CloseWindow(_windowType, true, false);
		}

		protected void OnHideComplete()
		{
			gameObject.SetActive(false);
			_isClosing = false;
		}
	}
}
