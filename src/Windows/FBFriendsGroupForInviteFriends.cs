/*
 * Lets the player pick friends from a list and send them one batched invitation, then shows the
 * result. Initialize sets the friend type and call reason, fills the list, selects every friend in
 * it and subscribes to the social controller's invite-finished event. The send handler builds the
 * invitation from the selection and call reason, logs analytics and hands it to the social
 * controller. The content stays hidden behind a spinner until OnInviteFinished restores it; on
 * success that handler records the invited ids, closes the invite window and stamps the last
 * invite time.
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
	public class FBFriendsGroupForInviteFriends : FBFriendsGroup
	{
		[Inject] private readonly IWindowsController _windowsController;
		[Inject] private readonly IPopupWindowsController _popupWindowsController;

		[SerializeField] private GameObject _content;
		[SerializeField] private GameObject _spinner;

		private InviteFriendsCallReason _callReason;

		public void Initialize(FriendsType friendsType, InviteFriendsCallReason callReason)
		{
			_friendsType = friendsType;
			_callReason = callReason;
			UpdateScrollPane();

			// Starts with every friend GetFriends returns selected, so sending at once invites the
			// whole list.
			_selectedFriends =
				GetFriends().Select(c => c.SocialProfile.Uid).ToList();

			_inputField.onValueChanged.AddListener((string a) => { OnInputValueChange(); });

			_toggle.OnSwitched = new System.Action<bool>(OnToggleSwitched);

			// Removed again in OnDestroy; the handler runs for every invite the social controller
			// finishes, not only ones started here.
			_socialController.OnInviteFinished += OnInviteFinished;
		}

		private void OnDestroy()
		{
			_socialController.OnInviteFinished -= OnInviteFinished;
		}

		private void OnFbSendButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			if (_selectedFriends.Count == 0)
				return;

			_content.SetActive(false);
			_spinner.SetActive(true);

			// Same list object as _selectedFriends, not a copy; copying its ids into UserIds below
			// fixes the recipients before Invite runs.
			var friends = _selectedFriends;

			string invitationText = string.Empty;
			if (_callReason == InviteFriendsCallReason.LevelStartWindow || _callReason == InviteFriendsCallReason.LevelWinWindow)
			{
				invitationText = LanguageController.GetText(LangElement.SelectFriendsWindowSendInviteMessage);
			}
			else
			{
				List<LangElement> texts = new List<LangElement> { LangElement.playWithFriends1, LangElement.playWithFriends2, LangElement.playWithFriends3, LangElement.playWithFriends4 };
				// With int bounds Random.Range excludes the upper bound, so index is 0 to 3 and
				// picks one of the four texts.
				int index = UnityEngine.Random.Range(0, texts.Count);
				invitationText = LanguageController.GetText(texts[index]);
			}

			InviteData inviteData = new InviteData(invitationText, "https://apps.facebook.com/treasurehuntersgame");
			inviteData.LinkSet.Add(SocialNetworkType.Facebook, "https://apps.facebook.com/treasurehuntersgame");
			inviteData.LinkSet.Add(SocialNetworkType.VK, "https://vk.com/treasure_hunters_game");
			inviteData.LinkSet.Add(SocialNetworkType.OK, "http://ok.ru/game/treasurehunters");
			inviteData.UserIds = new string[friends.Count];
			for (int i = 0; i < friends.Count; i++)
			{
				inviteData.UserIds[i] = friends[i];
			}

			_analyticsController.SendInviteInvitation(_callReason, friends.Count);
			// The viral-quest reason sends an extra event on top of the general invitation count
			// above.
			if (_callReason == InviteFriendsCallReason.FromViralQuest)
			{
				_analyticsController.SendAppTaskInvitationEvent(friends.Count);
			}
			_socialController.Invite(inviteData);
		}

		private void OnInviteFinished(bool isSuccess, InviteData data)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);
			if (!isSuccess)
				return;
			
			_invitedFriends.AddRange(data.UserIds.ToList());
			UpdateScrollPane();

			_windowsController.CloseWindow(WindowType.InviteFriends, true);
			_popupWindowsController.SetInviteFriendsWindowLastTime();
		}
	}
}
