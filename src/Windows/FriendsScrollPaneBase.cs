/*
 * Generic base for horizontal drag-scroll panes over SocialProfileData, holding the drag and glide
 * state and a pool of slots of type T created from _slotPrefab through Zenject's instantiator
 * under _contentTransform. Initialize stores the data and the click callback, resets the drag
 * state and builds the pool on its first call only. Update passes either the pointer delta or the
 * decaying fade offset to Move, which, like CalculateReplaces, does nothing here and is meant to
 * be overridden. _onSlotClicked is only stored here.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Zenject;

namespace Windows
{
	public abstract class FriendsScrollPaneBase<T> : MonoBehaviour where T : MonoBehaviour
	{
		[Inject]
		protected readonly IInstantiator _instantiator;

		[Inject]
		protected readonly IWindowsController _windowsController;

		[SerializeField]
		protected Transform _contentTransform;
		[SerializeField]
		protected float _maxFadeOffset;
		[SerializeField]
		protected float _lerpSpeed;
		[SerializeField]
		protected float _speedMul;
		[SerializeField]
		protected int _distanceBetweenSlots;
		[SerializeField]
		protected Vector3 _defaultContentPosition;
		[SerializeField]
		protected float _slotsOnScreen;
		[SerializeField]
		protected GameObject _slotPrefab;
		[SerializeField]
		protected int _slotsCount;

		protected Vector3 _lastOffset;
		protected Vector3 _currentOffset;
		protected Vector3 _fadeOffset;
		protected bool _isMouseDown;
		protected float _summaryOffset;
		protected Camera _camera;
		protected List<SocialProfileData> _data;
		protected Action<string> _onSlotClicked;

		protected List<T> _slots = new List<T>();
		protected bool _isInitialized;

		public virtual void Initialize(List<SocialProfileData> data, Action<string> onSlotClicked)
		{
			_onSlotClicked = onSlotClicked;
			_data = data;
			_summaryOffset = 0;
			_lastOffset = Vector3.zero;
			_currentOffset = Vector3.zero;
			_fadeOffset = Vector3.zero;
			_camera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);

			// Slots are created only on the first Initialize, and later calls reuse the pool.
			if (!_isInitialized)
			{
				_isInitialized = true;

				CreateSlots();
			}
		}

		protected void CreateSlots()
		{
			// Starting from the current count means only the slots still missing up to _slotsCount
			// are created.
			for (int i = _slots.Count; i < _slotsCount; i++)
			{
				var slotObject = _instantiator.InstantiatePrefab(true, _slotPrefab);
				// Setting the parent through transform.parent keeps the world transform, so the
				// scale is reset to one to take on the content's scale.
				slotObject.transform.parent = _contentTransform;
				slotObject.transform.localScale = Vector3.one;
				_slots.Add(slotObject.GetComponent<T>());
			}
		}

		protected void OnPaneDown()
		{
			// Dragging is ignored when there are fewer items than _slotsOnScreen.
			if (_data.Count < _slotsOnScreen)
			{
				return;
			}

			ResetControls();
			_isMouseDown = true;
		}

		protected void OnPaneRelease()
		{
			_isMouseDown = false;
		}

		protected void Update()
		{
			var offset = Vector3.zero;

			if (_isMouseDown)
			{
				offset = CalculateNewPosition();
			}
			else
			{
				// The fade offset moves toward zero by deltaTime times _lerpSpeed, and the
				// approximate Vector3 equality ends the glide once it is tiny.
				_fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);

				if (_fadeOffset == Vector3.zero)
				{
					return;
				}
				offset = _fadeOffset;
			}

			Move(offset);
		}

		protected Vector3 CalculateNewPosition()
		{
			_lastOffset = _currentOffset;
			_currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);

			var delta = _currentOffset - _lastOffset;
			_fadeOffset = delta.SetY(Mathf.Clamp(delta.y, -_maxFadeOffset, _maxFadeOffset));

			return delta;
		}

		/// <summary>
		/// Empty here, so without an override Update works out offsets but nothing moves.
		/// </summary>
		protected virtual void Move(Vector3 offset) { }

		protected virtual void CalculateReplaces(Vector3 offset) { }

		/// <summary>
		/// Setting both the last and current offsets to the pointer's position makes the first drag
		/// frame's delta zero, so the content does not jump when pressed.
		/// </summary>
		protected void ResetControls()
		{
			_lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition * _speedMul);
			_currentOffset = _lastOffset;
			_fadeOffset = Vector3.zero;
		}
	}
}
