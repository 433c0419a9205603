/*
 * Dims the screen behind open windows. It reacts to window setup and destroy signals by checking
 * how many windows are open. With at least one, it fades in if hidden and moves just behind the
 * newest window's depth. With none, it fades out and deactivates once the fade ends. The shown
 * signal fires on activation, and the hidden signal fires at the end of the fade-out.
 */
using Windows.Signals;
using Utils.Masks;
using Utils.Extensions;
using DG.Tweening;
using Zenject;
using UnityEngine;

namespace Windows
{
	public class WindowBlackout : ScreenBlackout
	{
		public bool IsActive { get; private set; }

		[Inject]
		private readonly WindowBlackoutHasBeenShown _windowBlackoutHasBeenShown;
		[Inject]
		private readonly WindowBlackoutHasBeenHided _windowBlackoutHasBeenHided;
		[Inject]
		private WindowSetupHasBeenInvoked _windowSetupHasBeenInvoked;
		[Inject]
		private WindowHasBeenDestroyed _windowHasBeenDestroyed;

		private Tweener _tweener;

		protected override void Initialize()
		{
			base.Initialize();

			_windowSetupHasBeenInvoked += OnWindowHasBeenCreated;
			_windowHasBeenDestroyed += OnWindowHasBeenDestroyed;

			gameObject.SetActive(false);
		}

		protected override void Dispose()
		{
			base.Dispose();

			_windowSetupHasBeenInvoked -= OnWindowHasBeenCreated;
			_windowHasBeenDestroyed -= OnWindowHasBeenDestroyed;
		}

		private void OnWindowHasBeenCreated(WindowId windowId)
		{
			UpdateBlackout();
		}

		private void OnWindowHasBeenDestroyed(WindowId windowId)
		{
			UpdateBlackout();
		}

		private void UpdateBlackout()
		{
			if (WindowsManager.GetOpenedWindowsCount() > 0)
			{
				if (!IsActive)
				{
					// Killing the running tween stops a pending fade-out from deactivating the
					// object after this show.
					if(_tweener != null) _tweener.Kill();
					
					IsActive = true;

					gameObject.SetActive(true);
					
					_windowBlackoutHasBeenShown.Fire();
					
					// Starts fully transparent, then fades to alpha 0.4 over 0.2 seconds.
					_sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0.0f);

					_tweener = DOTween.ToAlpha(() => _sprite.color, color => _sprite.color = color, 0.4f, 0.2f);
				}

				// With three windows open, GetZ(2) is -150, so z becomes -149.
				transform.localPosition = Vector3.zero
					.AddZ(1.0f + WindowPositionCalculator.GetZ(WindowsManager.GetOpenedWindowsCount() - 1));
			}
			else
			{
				if(_tweener != null) _tweener.Kill();
					
				IsActive = false;
				
				// The hidden signal waits until the fade has finished.
				_tweener = DOTween.ToAlpha(() => _sprite.color, color => _sprite.color = color, 0.0f, 0.2f).OnComplete(() =>
				{
					gameObject.SetActive(false);
					
					_windowBlackoutHasBeenHided.Fire();
				});
			}
		}
	}
}
