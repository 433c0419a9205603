/*
 * Drag-scrolls a horizontal strip of ranking entries drawn by a fixed pool of TopPerson slots that
 * are recycled. While the pointer is down, Update moves the content by the pointer's world delta;
 * after release, a stored fade offset decays and keeps it gliding. Move clamps the content between
 * its default position and a backward limit, and CalculateReplaces moves the slot from one end of
 * the pool to the other, loaded with the neighbouring data row, each time the content has
 * travelled a full slot distance.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Windows;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class FriendsScrollPaneHorizontal : MonoBehaviour
{
	[SerializeField]
	private Transform _contentTransform;
	[SerializeField]
	private float			_maxFadeOffset;
	[SerializeField]
	private float			_lerpSpeed;
	[SerializeField]
	private float			_speedMul;
	[SerializeField]
	private int 			_distanceBetweenSlots;
	[SerializeField]
	private Vector3			_defaultContentPosition;
	[SerializeField]
	private float 			_slotsOnScreen;
	
	[SerializeField]
	private List<TopPerson> _slots = new List<TopPerson>();

	private int 			_count;
	private Vector3			_lastOffset;
	private Vector3 		_currentOffset;
	private Vector3			_fadeOffset;
	private bool			_isMouseDown;
	private float 			_summaryOffset;
	private Camera 			_camera;
	private List<TopPersonData> _data;
	private List<Vector3>	_slotPositions;

	public void Initialize(List<TopPersonData> data)
	{
		_data = data;
		_camera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
		_count = data.Count;
		_contentTransform.localPosition = _defaultContentPosition;
		_summaryOffset = 0;

		// Slot positions are recorded only the first time, before any recycling moves them, so
		// later Initialize calls can restore the starting layout.
		if (_slotPositions == null)
		{
			_slotPositions = new List<Vector3>();
			foreach (var slot in _slots)
			{
				_slotPositions.Add(slot.transform.localPosition);
			}
		}

		for (var i = 0; i < _slots.Count; i++)
		{
			_slots[i].transform.localPosition = _slotPositions[i];

			if (i >= data.Count)
			{
                _slots[i].gameObject.SetActive(false);
				continue;
			}

            _slots[i].gameObject.SetActive(true);
			_slots[i].Initialize(i, data[i]);
		}
	}

	private void OnPaneDown()
	{
		// Dragging is ignored when there are fewer entries than fit on screen.
		if (_data.Count < _slotsOnScreen)
		{
			return;
		}
		
		ResetControls();
		_isMouseDown = true;
	}

	private void OnPaneRelease()
	{
		_isMouseDown = false;
	}
	
	private void Update()
	{
		var offset = Vector3.zero;

		if (_isMouseDown)
		{
			offset = CalculateNewPosition();
		}
		else
		{
			// Each frame the fade offset moves toward zero by deltaTime times _lerpSpeed; Unity's
			// Vector3 equality is approximate, so the glide stops once the offset is tiny.
			_fadeOffset = Vector3.Lerp(_fadeOffset, Vector3.zero, Time.deltaTime * _lerpSpeed);

			if (_fadeOffset == Vector3.zero)
			{
				return;
			}
			offset = _fadeOffset;
		}

		Move(offset);
	}

	private Vector3 CalculateNewPosition()
	{
		_lastOffset = _currentOffset;
		// The pointer's screen position is scaled by _speedMul before conversion, so the
		// frame-to-frame delta, and the drag speed, grow with it.
		_currentOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);

		var delta = _currentOffset - _lastOffset;
		// The stored fade offset keeps the delta's full x and clamps only y to plus or minus
		// _maxFadeOffset.
		_fadeOffset = delta.SetY(Mathf.Clamp(delta.y, -_maxFadeOffset, _maxFadeOffset));

		return delta;
	}

	private void Move(Vector3 offset)
	{
		var localPos = _contentTransform.localPosition + offset;
		var replacingForward = false;

		//Forward limit
		if (localPos.x > _defaultContentPosition.x)
		{
			localPos = _defaultContentPosition;
			// When either limit clamps the content, the flag stops slot recycling for this move.
			replacingForward = true;
		}

		//Backward limit
		var backwardOffset = _count * _distanceBetweenSlots - _slotsOnScreen * _distanceBetweenSlots;
		if (localPos.x < (_defaultContentPosition.x - backwardOffset))
		{
			localPos = _defaultContentPosition.AddX(-backwardOffset);
			replacingForward = true;
		}

		_contentTransform.localPosition = localPos.SetY(0);

		if (offset.x != 0 && !replacingForward)
		{
			CalculateReplaces(offset);
		}
	}

	/// <summary>
	/// _summaryOffset adds up horizontal movement. At a slot distance of 200 and a default x of 0,
	/// drags totalling +210 leave it at 10 and move the last slot to the front, showing the row one
	/// below its new neighbour. A negative crossing moves the first slot to the end with the row
	/// one above. Rows outside the data hide the slot, and each direction recycles at most one slot
	/// per call.
	/// </summary>
	private void CalculateReplaces(Vector3 offset)
	{
		_summaryOffset += offset.x;

		if (_summaryOffset >= _distanceBetweenSlots + _defaultContentPosition.x)
		{
			_summaryOffset -= _distanceBetweenSlots;

			var topPerson = _slots[_slots.Count - 1];
			_slots.RemoveAt(_slots.Count - 1);
			_slots.Insert(0, topPerson);

			// After the rotation, _slots[1] is the slot that was first before it.
			var newIndex = _slots[1].Index - 1;

			if (newIndex >= 0 && newIndex < _data.Count)
			{
				topPerson.gameObject.SetActive(true);
				topPerson.Initialize(newIndex, _data[newIndex]);
			}
			else
			{
				topPerson.gameObject.SetActive(false);
			}

			topPerson.transform.localPosition = new Vector3(_slots[1].transform.localPosition.x - _distanceBetweenSlots, 0, 0);
		}

		if (_summaryOffset <= -_distanceBetweenSlots + _defaultContentPosition.x)
		{
			_summaryOffset += _distanceBetweenSlots;

			var topPerson = _slots[0];
			_slots.RemoveAt(0);
			_slots.Add(topPerson);

			// After the rotation, the second-to-last slot is the one that was last before it.
			var newIndex = _slots[_slots.Count - 2].Index + 1;

			if (newIndex >= 0 && newIndex < _data.Count)
			{
				topPerson.gameObject.SetActive(true);
				topPerson.Initialize(newIndex, _data[newIndex]);
			}
			else
			{
				topPerson.gameObject.SetActive(false);
			}
			topPerson.transform.localPosition = new Vector3(_slots[_slots.Count - 2].transform.localPosition.x + _distanceBetweenSlots, 0, 0);
		}
    }

    private void ResetControls()
	{
        _lastOffset = _camera.ScreenToWorldPoint(Input.mousePosition.SetY(Input.mousePosition.y) * _speedMul);
		_currentOffset = _lastOffset;
		_fadeOffset = Vector3.zero;
	}
}
