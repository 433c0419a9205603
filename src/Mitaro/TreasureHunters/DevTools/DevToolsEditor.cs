/*
 * A debug panel slides between a hidden and a shown X position, toggled by F1 in Update or by the
 * corner and empty-area click handlers. Show records the state, tweens the transform over 0.3
 * seconds, enables the dismiss collider only while shown, and shows the corner only while hidden.
 */
using UnityEngine;
using DG.Tweening;
using Zenject;

namespace Mitaro.TreasureHunters.DevTools
{
	public class DevToolsEditor : MonoBehaviour
	{
		private const int X_OFF = -560;
		private const int X_ON = 0;

		

		[Inject]
		private tk2dCamera _camera;

		[SerializeField]
		private tk2dUIScrollableArea _scrollableArea;
		[SerializeField]
		private Transform _transform;
		[SerializeField]
		private BoxCollider _emptyPartCollider;
		[SerializeField]
		private GameObject _corner;

		/// <summary>
		/// Holds the last value passed to Show, so the F1 toggle flips from it rather than from the
		/// panel's current position.
		/// </summary>
		private bool _isShow;

		public virtual void Show(bool value)
		{
			_isShow = value;
			// show
			_transform.DOLocalMoveX(value ? X_ON : X_OFF, 0.3f)
					  .SetEase(Ease.OutSine);

			_emptyPartCollider.enabled = value;

			_corner.SetActive(!value);
		}

		protected void Start() 
		{
			// Starts hidden; Update still runs, so F1 or the corner shows it.
			Show(false);
		}

		private void CornerOnClick()
		{
			Show(true);
		}

		private void EmptyPartOnClick()
		{
			Show(false);
		}

		private void CalculateScollableAreaVisibleSize()
		{
			_scrollableArea.VisibleAreaLength = _camera.ScreenExtents.height;
		}

		private void Update()
		{
			if (Input.GetKeyDown(KeyCode.F1))
				Show(!_isShow);
		}
	}
}
