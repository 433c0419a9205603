/*
 * VK friend list where clicking a friend sends that one friend an invitation at once. The content
 * is hidden behind a spinner until the social controller's invite-finished event fires. On success
 * the invited ids join CompletedFriends, so their slots are flagged on refresh, and the popup
 * controller records the invite time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using PopupWindows;
using Social;
using Language;

namespace Windows
{
	public class VKFriendsGroupForInviteFriends : VKFriendsGroup
	{
		[Inject] private readonly IPopupWindowsController _popupWindowsController;
		[Inject] private readonly IWindowsController _windowsController;

		[SerializeField] private GameObject _content;
		[SerializeField] private GameObject _spinner;

		private InviteFriendsCallReason _callReason;

		public void Initialize(FriendsType friendsType, InviteFriendsCallReason callReason)
		{
			_callReason = callReason;
			// _friendsType must be set before InitializeScrollPane, since GetFriends reads it.
			_friendsType = friendsType;
			_inputField.onValueChanged.AddListener((string a) => { OnInputValueChange(); });
			_socialController.OnInviteFinished += OnInviteFinished;
			InitializeScrollPane();
		}

		private void OnDestroy()
		{
			_socialController.OnInviteFinished -= OnInviteFinished;
		}

		protected override void OnSlotClicked(string uid)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			_content.SetActive(false);
			_spinner.SetActive(true);

			InviteData inviteData = new InviteData(LanguageController.GetText(LangElement.SelectFriendsWindowSendInviteMessage).ToString(), "https://vk.com/treasure_hunters_game");
			inviteData.UserIds = new string[] { uid };
			_socialController.Invite(inviteData);

			// Counts one invitation per click, matching the single id in UserIds.
			_analyticsController.SendInviteInvitation(_callReason, 1);
			if (_callReason == InviteFriendsCallReason.FromViralQuest)
			{
				_analyticsController.SendAppTaskInvitationEvent(1);
			}
		}

		private void OnInviteFinished(bool isSuccess, InviteData data)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);
			if (!isSuccess)
				return;

			CompletedFriends.AddRange(data.UserIds.ToList());
			UpdateScrollPane();

			_popupWindowsController.SetInviteFriendsWindowLastTime();
		}
	}
}
