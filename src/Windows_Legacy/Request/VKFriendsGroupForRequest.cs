/*
 * Request version of the VK friends list that reports each slot click to a handler. Initialize
 * must run before any click. OnSlotClicked marks the friend completed, refreshes the list and then
 * calls that handler.
 */
using System;

using Localizations;
using ModestTree;
using RestartOffers;
using UnityEngine;
using UnityEngine.UI;

using Utils.Extensions;
using Windows_Legacy.Friends;
using Zenject;


namespace Windows_Legacy.Request
{
	public class VKFriendsGroupForRequest : VKFriendsGroup
	{
		Action<string> _onSlotClick;
		
		public void Initialize(FriendsType friendsType, Action<string> onSlotClick)
		{
			_friendsType = friendsType;
			_onSlotClick = onSlotClick;
			if (_inputField != null)
			{
				_inputField.onValueChanged.AddListener(a => { OnInputValueChange(); });
			}
			InitializeScrollPane();
		}

		protected override void OnSlotClicked(string uid)
		{
			_completedFriends.Add(uid);
			UpdateScrollPane();
			_onSlotClick(uid);
		}
	}
}
