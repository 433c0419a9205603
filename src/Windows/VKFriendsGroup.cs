/*
 * Base for friend-list groups. It builds a list of social profiles by friend type, filters it by
 * the search field, flags friends already marked completed and feeds the result to the scroll
 * pane. UpdateScrollPane refreshes the existing slots, while InitializeScrollPane, also used when
 * the search text changes, rebuilds the pane and wires slot clicks to the overridable
 * OnSlotClicked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Social;

namespace Windows
{
	public class VKFriendsGroup : MonoBehaviour
	{
		[Inject] protected readonly ISocialController _socialController;
		[Inject] protected readonly IAnalyticsController _analyticsController;

		[SerializeField] protected FriendsScrollPaneVertical _scrollPane;
		[SerializeField] protected UnityEngine.UI.InputField _inputField;

		protected FriendsType _friendsType;
		protected List<string> _completedFriends = new List<string>();

		public List<string> CompletedFriends
		{
			get
			{
				return _completedFriends;
			}
			set
			{
				_completedFriends = value;
			}
		}

		public void UpdateScrollPane()
		{
			List<SocialProfileData> dataSet = GetFriends();
			_scrollPane.UpdateSlots(dataSet);
		}

		protected void InitializeScrollPane()
		{
			List<SocialProfileData> dataSet = GetFriends();
			_scrollPane.Initialize(dataSet, OnSlotClicked);
		}

		protected void OnInputValueChange()
		{
			InitializeScrollPane();
		}


		protected virtual void OnSlotClicked(string uid)
		{
		}

		protected List<SocialProfileData> GetFriends()
		{
			List<SocialProfile> friends = new List<SocialProfile>();
			// Any other friend type leaves the list empty.
			switch (_friendsType)
			{
				case FriendsType.App:
					friends = _socialController.GetAppFriends().ToList();
					// Falls back to the cached app friends when the live list is empty.
					if (friends.Count == 0)
					{
						friends = _socialController.GetCachedAppFrirends();
					}
					break;
				case FriendsType.Invitable:
					friends = _socialController.GetInvitableFriends().ToList();
					break;
			}

			if (_inputField != null && !string.IsNullOrEmpty(_inputField.text))
			{
				// Keeps first names that contain the search text, ignoring case: searching "an"
				// keeps Anna and Ivan and drops Olga.
				friends.RemoveAll((SocialProfile c) => !c.FirstName.ToLower().Contains(_inputField.text.ToLower()));
			}

			List<SocialProfileData> dataSet = new List<SocialProfileData>();
			foreach (SocialProfile friend in friends)
			{
				dataSet.Add(new SocialProfileData(friend, _completedFriends.Contains(friend.Uid)));
			}

			return dataSet;
		}
	}
}
