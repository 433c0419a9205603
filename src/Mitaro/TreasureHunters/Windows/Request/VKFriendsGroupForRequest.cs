/*
 * VK friend list variant for request windows; it reports each clicked friend to its owner.
 */
using Mitaro.TreasureHunters.Windows.Friends;
using System;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class VKFriendsGroupForRequest : VKFriendsGroup
	{
		private Action<string> _onSlotClick;

		public VKFriendsGroupForRequest() : base()
		{

		}

		public void Initialize(FriendsType friendsType, Action <string> onSlotClick)
		{
			_friendsType = friendsType;
			_onSlotClick = onSlotClick;
			if(_inputField != null)
			{
				_inputField.onValueChanged.AddListener(delegate(string a)
				{
					OnInputValueChange();
				});
			}

			InitializeScrollPane();
		}

		protected override void OnSlotClicked(string uid)
		{
			// Marks the friend completed and redraws before notifying the owner; the owner removes
			// the id again if the send fails.
			_completedFriends.Add(uid);
			UpdateScrollPane();
			_onSlotClick(uid);
        }
    }
}
