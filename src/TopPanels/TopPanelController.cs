/*
 * Base for top panels that scales the content in or out with a tween, or switches it instantly.
 * Show ignores repeated values and panels with switching turned off. Any running tween is killed
 * without completing, so a cancelled hide never deactivates the content. An animated hide
 * deactivates the content only when the shrink finishes.
 */
using DG.Tweening;
using UnityEngine;

namespace TopPanels {
	public abstract class TopPanelController : MonoBehaviour {
		[SerializeField]
		private GameObject _content;
		[SerializeField]
		private bool _switchableShowing = true;
		[SerializeField]
		private bool _isActiveAtStart;

		private Tweener _tweener;
		private bool _isShow;
		
		public virtual void Show(bool value, bool withAnimation = true) {
			if (!_switchableShowing || value == _isShow) {
				return;
			}

			_isShow = value;
			if (withAnimation) {
				if (_tweener != null) {
					_tweener.Kill(false);
				}
				if (value) {
					_content.transform.localScale = Vector3.zero;
					_content.SetActive(value);
					_tweener = _content.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
				} else {
					_tweener = _content.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack).OnComplete(OnHideComplete);
				}
			} else {
				if (_tweener != null) {
					_tweener.Kill(false);
				}
				_content.SetActive(value);
				_content.transform.localScale = Vector3.one;
			}
		}

		private void OnHideComplete() {
			_content.SetActive(false);
		}
	}
}
