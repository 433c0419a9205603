/*
 * A Unity window component that plays a sound and animates its own scale when shown or hidden, and
 * records whether it is initialized or closing. Show(true) activates the object and grows it from
 * zero to the scale WindowsManager supplies. Show(false) shrinks it, and OnHideComplete
 * deactivates it when the shrink ends. HideInstantly cancels any tween and hides at once.
 */
using DG.Tweening;
using Sounds;
using Utils.Extensions;
using UnityEngine;

namespace Windows_Legacy {
	/// <summary>
	/// Base window class
	/// </summary>
	public class BaseWindow : MonoBehaviour, IWindowController {
		[SerializeField]
		private WindowType _windowType;

		/// <summary>
		/// True from the start of the hide tween until OnHideComplete or HideInstantly clears it.
		/// </summary>
		protected bool _isClosing;
		/// <summary>
		/// Holds the latest scale tween so HideInstantly and OnDestroy can kill it.
		/// </summary>
		protected Tweener _tweener;

		private bool _isInitialized;
		protected bool _isUserCanCloseWindow = true;
		
		public bool IsInitialized { get { return _isInitialized; } }
		public bool IsUserCanCloseWindow { get { return _isUserCanCloseWindow; } }

		public WindowType WindowType {
			get { return _windowType; }
		}
		
		#region IWindowController
		public virtual void Initialize(BaseWindowParams @params) {
			_isInitialized = true;
		}
		public virtual void OnClose() {
			_isInitialized = false;
		}
		public virtual void OnFocus() {
		}
		public void SetLocalPosition(Vector3 position) {
			transform.localPosition = position;
		}
		public virtual void Show(bool value) {
			if (value) {
				SoundsPlayer.Play(SoundId.WindowIn);
				gameObject.SetActive(value);
				// X and Y start at zero while Z stays 1, so the window grows out of a point.
				transform.localScale = Vector3.zero.SetZ(1f);
				float size = WindowsManager.GetScaleForWindow();
				this._tweener = transform.DOScale(new Vector3(size, size, 1f), 0.5f).SetEase(Ease.OutBack);
			} else {
				SoundsPlayer.Play(SoundId.WindowOut);
				// The object stays active during the 0.4-second shrink and is deactivated only in
				// OnHideComplete.
				this._tweener = transform.DOScale(new Vector3(0f, 0f, 1f), 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
				_isClosing = true;
			}
		}
		public void HideInstantly() {
			if (null != _tweener) {
				// Killing without completing also stops OnHideComplete from running later.
				_tweener.Kill();
			}
			transform.localScale = Vector3.zero.SetZ(1f);
			gameObject.SetActive(false);
			_isClosing = false;
		}
		public void Destroy() {
			Destroy(gameObject);
		}
		public TopPanelsSwitcher GetTopPanelsSwitcher() {
			return GetComponent<TopPanelsSwitcher>();
		}
		
		public WindowAnimator GetAnimator() {
			return GetComponent<WindowAnimator>();
		}
		#endregion
		private void OnDestroy() {
			// Stops a running tween from acting on a destroyed transform.
			if (null != _tweener) {
				_tweener.Kill();
			}
		}
		protected void OnHideComplete() {
			gameObject.SetActive(false);
			_isClosing = false;
		}
		
		protected virtual void CloseButtonClick() {
			// Closing is routed through WindowsManager rather than by calling Show(false)
			// directly.
			WindowsManager.CloseWindow(_windowType, true, false);
		}
	}
}
