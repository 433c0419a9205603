/*
 * Scrolls a vertical list of friend profiles by recycling a fixed pool of slot objects instead of
 * making one per profile. Initialize lays the pool out in Index order and binds the first
 * profiles. Move shifts the content transform within clamped limits and adds the shift it applied
 * to _summaryOffset. CalculateReplaces then moves a slot from one end of the pool to the other
 * once that running offset crosses a threshold, and rebinds it to the neighbouring data index.
 * UpdateSlots rebinds the visible slots in place after the data changes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Windows;
using Windows.Friends;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class FriendsScrollPaneVertical : FriendsScrollPaneBase<VKFriend>
{
	public override void Initialize(List<SocialProfileData> data, System.Action<string> onSlotClicked)
	{
		base.Initialize(data, onSlotClicked);

		// Sorting by Index makes the list position match data order, which CalculateReplaces
		// relies on when it reads _slots[1] and _slots[Count - 2].
		_slots = _slots.OrderBy(c => c.Index).ToList();

		for (int i = 0; i < _slots.Count; i++)
			_slots[i].transform.localPosition = new Vector3(0, -i * _distanceBetweenSlots, 0);

		_contentTransform.localPosition = _defaultContentPosition;

		for (int i = 0; i < _slots.Count; i++)
		{
			if (i >= data.Count)
				_slots[i].gameObject.SetActive(false);
			else
			{
				_slots[i].gameObject.SetActive(true);
				_slots[i].Initialize(data[i].SocialProfile, _onSlotClicked, i, data[i].IsCompleted);
			}
		}
	}

	public void UpdateSlots(List<SocialProfileData> data)
	{
		_data = data;
		for (int i = 0; i < _slots.Count; i++)
		{
			// Matches by Uid rather than by position, so a slot keeps its Index and only refreshes
			// its profile and completion flag. Hidden slots, and profiles with no matching slot,
			// are skipped.
			var profileData = data.FirstOrDefault(c => _slots[i].gameObject.activeSelf && c.SocialProfile.Uid == _slots[i].Uid);
			if (profileData != null)
			{
				_slots[i].Initialize(profileData.SocialProfile, _onSlotClicked, _slots[i].Index, profileData.IsCompleted);
			}
		}
	}

	protected override void CalculateReplaces(Vector3 offset)
	{
		// Take d = _distanceBetweenSlots and five slots on screen: the thresholds are d and 4d.
		// Each branch moves _summaryOffset back by d, so one call recycles at most one slot in
		// each direction.
		if (_summaryOffset <= _distanceBetweenSlots)
		{
			_summaryOffset += _distanceBetweenSlots;

			var vkFriend = _slots[_slots.Count - 1];
			_slots.RemoveAt(_slots.Count - 1);
			_slots.Insert(0, vkFriend);

			int dataIndex = _slots[1].Index - 1;
			// An index outside the data hides the slot, but the slot is still repositioned below,
			// so the spacing between slots stays continuous.
			if (dataIndex >= 0 && dataIndex < _data.Count)
			{
				vkFriend.gameObject.SetActive(true);
				vkFriend.Initialize(_data[dataIndex].SocialProfile, _onSlotClicked, dataIndex, _data[dataIndex].IsCompleted);
			}
			else
				vkFriend.gameObject.SetActive(false);

			vkFriend.transform.localPosition = new Vector3(0, _slots[1].transform.localPosition.y + _distanceBetweenSlots, 0);
		}

		if (_summaryOffset >= _slotsOnScreen * _distanceBetweenSlots - _distanceBetweenSlots)
		{
			_summaryOffset -= _distanceBetweenSlots;

			var vkFriend = _slots[0];
			_slots.RemoveAt(0);
			_slots.Add(vkFriend);

			int dataIndex = _slots[_slots.Count - 2].Index + 1;
			if (dataIndex >= 0 && dataIndex < _data.Count)
			{
				vkFriend.gameObject.SetActive(true);
				vkFriend.Initialize(_data[dataIndex].SocialProfile, _onSlotClicked, dataIndex, _data[dataIndex].IsCompleted);
			}
			else
				vkFriend.gameObject.SetActive(false);

			vkFriend.transform.localPosition = new Vector3(0, _slots[_slots.Count - 2].transform.localPosition.y - _distanceBetweenSlots, 0);
		}
	}

	protected override void Move(Vector3 offset)
	{
		var newPosition = _contentTransform.localPosition + offset;

		bool isForced = false;
		// Clamps to the first row; recycling still runs for the part of the move that was
		// applied.
		if (newPosition.y < _defaultContentPosition.y)
		{
			newPosition = _defaultContentPosition;
			isForced = true;
		}

		// Take 10 profiles, d = 100 and 5 slots on screen: max is -500, so content y may rise at
		// most 500 above its default, which brings the last row into view.
		float max = -_data.Count * _distanceBetweenSlots + _slotsOnScreen * _distanceBetweenSlots;
		if (newPosition.y > _defaultContentPosition.y - max)
		{
			newPosition = (_defaultContentPosition).AddY(-max);
			isForced = true;
		}
		offset = newPosition - _contentTransform.localPosition;

		_contentTransform.localPosition = newPosition.SetX(0);

		_summaryOffset += offset.y;

		if (offset.y != 0)
			CalculateReplaces(offset);
	}
}
