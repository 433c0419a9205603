/*
 * Scrolls a vertical list in which each recycled slot shows two profiles, so slot index n stands
 * for data entries 2n and 2n + 1. It uses the same pool scheme as the single-profile pane: Move
 * clamps the content position and accumulates the applied shift in _summaryOffset, and
 * CalculateReplaces rotates slots between the two ends and rebinds them. SwitchAllFriends forwards
 * one flag to every slot.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Windows;
using Windows.Friends;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIItem))]
public class FriendsScrollPaneVerticalForPairs : FriendsScrollPaneBase<FBFriendsPair>
{
	public override void Initialize(List<SocialProfileData> data, System.Action<string> onSlotClicked)
	{
		base.Initialize(data, onSlotClicked);
		
		_slots = _slots.OrderBy(c => c.Index).ToList();

		for (var i = 0; i < _slots.Count; i++)
			_slots[i].transform.localPosition = new Vector3(0, -i * _distanceBetweenSlots, 0);

		_contentTransform.localPosition = _defaultContentPosition;

		for (var i = 0; i < _slots.Count; i++)
		{
			// Hidden slots also get SwitchAllFriends(false). With 5 profiles, slots 0 and 1 get
			// pairs, slot 2 gets only entry 4, and slot 3 onward is hidden.
			if (i * 2 >= data.Count)
			{
				_slots[i].gameObject.SetActive(false);
				_slots[i].SwitchAllFriends(false);
			}
			else
			{
				_slots[i].gameObject.SetActive(true);
				var currentData = new List<SocialProfileData>();
				currentData.Add(data[i * 2]);
				if (i * 2 + 1 < data.Count)
					currentData.Add(data[i * 2 + 1]);
				_slots[i].Initialize(currentData, _onSlotClicked, i);
			}
		}
	}

	public void SwitchAllFriends(bool value)
	{
		_slots.ForEach(c => c.SwitchAllFriends(value));
	}

	protected override void CalculateReplaces(Vector3 offset)
	{
		// Uses a loop instead of a single check, so a large move recycles as many slots as the
		// offset needs, until _summaryOffset is back between d and (_slotsOnScreen - 1) * d.
		while(_summaryOffset <= _distanceBetweenSlots)
		{
			_summaryOffset += _distanceBetweenSlots;

			var vkFriendsPair = _slots[_slots.Count - 1];
			_slots.RemoveAt(_slots.Count - 1);
			_slots.Insert(0, vkFriendsPair);

			int dataIndex = _slots[1].Index - 1;
			if (dataIndex >= 0 && dataIndex * 2 < _data.Count)
			{
				vkFriendsPair.gameObject.SetActive(true);
				var pairData = new List<SocialProfileData>();
				pairData.Add(_data[dataIndex * 2]);
				// The last row holds a single profile when the count is odd.
				if (dataIndex * 2 + 1 < _data.Count)
					pairData.Add(_data[dataIndex * 2 + 1]);
				vkFriendsPair.Initialize(pairData, _onSlotClicked, dataIndex);
			}
			else
				vkFriendsPair.gameObject.SetActive(false);

			vkFriendsPair.transform.localPosition = new Vector3(0, _slots[1].transform.localPosition.y + _distanceBetweenSlots, 0);
		}
		while (_summaryOffset >= _slotsOnScreen * _distanceBetweenSlots - _distanceBetweenSlots)
		{
			_summaryOffset -= _distanceBetweenSlots;

			var vkFriendsPair = _slots[0];
			_slots.RemoveAt(0);
			_slots.Add(vkFriendsPair);

			int dataIndex = _slots[_slots.Count - 2].Index + 1;
			if (dataIndex >= 0 && dataIndex * 2 < _data.Count)
			{
				vkFriendsPair.gameObject.SetActive(true);
				var pairData = new List<SocialProfileData>();
				pairData.Add(_data[dataIndex * 2]);
				if (dataIndex * 2 + 1 < _data.Count)
					pairData.Add(_data[dataIndex * 2 + 1]);
				vkFriendsPair.Initialize(pairData, _onSlotClicked, dataIndex);
			}
			else
				vkFriendsPair.gameObject.SetActive(false);

			vkFriendsPair.transform.localPosition = new Vector3(0, _slots[_slots.Count - 2].transform.localPosition.y - _distanceBetweenSlots, 0);
		}
	}

	protected override void Move(Vector3 offset)
	{
		var newPosition = _contentTransform.localPosition + offset;

		bool isForced = false;
		if (newPosition.y < _defaultContentPosition.y)
		{
			newPosition = _defaultContentPosition;
			isForced = true;
		}

		// The row count is count / 2 + count % 2, which rounds up, so 7 profiles make 4 rows. With
		// 5 slots on screen and d = 100, -400 + 500 = 100, which Mathf.Min caps to 0, so a list
		// shorter than the screen cannot scroll.
		float max = Mathf.Min(0f, -(_data.Count / 2 + _data.Count % 2) * _distanceBetweenSlots + _slotsOnScreen * _distanceBetweenSlots);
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
