/*
 * Sends life requests to friends on VK or Facebook and updates the friend lists when a send
 * finishes. A VK slot click sends to one user with Russian text; the Facebook send button sends to
 * all selected friends with English text. Both hide the content behind a spinner, send a Lives
 * post message and log an attempt with the user count. OnSendMessageFinished is subscribed in
 * Initialize and removed in OnDestroy; it restores the content and handles a VK failure or a
 * Facebook success.
 */
using System.Collections.Generic;
using System.Linq;
using Analytics.Main;
using Lives;
using Social;
using UnityEngine;

namespace Windows.Request
{
	public class LivesRequestGroup : RequestGroup
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private GameObject _spinner;
		private LivesRequestGroupParams _params;

		public override void Initialize(BaseRequestGroupParams @params)
		{
			_params = @params as LivesRequestGroupParams;
			UpdateGroups();
			// The handler ignores the message type, so any post message that finishes while this
			// group is subscribed restores the content.
			_socialController.OnSendMessageWithAppRequestFinished += OnSendMessageFinished;
		}

		private void OnDestroy()
		{
			_socialController.OnSendMessageWithAppRequestFinished -= OnSendMessageFinished;
		}

		protected override void OnVKSlotClick(string uid)
		{
			// Offline, only the NoInternet window opens; the spinner is not shown and nothing is
			// sent.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			_content.SetActive(false);
			_spinner.SetActive(true);
			var text = global::Language.LanguageController.GetText(LangElement.lifeFromFriends, global::Language.LangType.RU);
			var sendPostMessageParams = new InviteData(text, "https://vk.com/example_game_group");
			sendPostMessageParams.UserIds = new[] {uid};
			_socialController.SendPostMessageWithAppRequest(sendPostMessageParams, PostMessageType.Lives);
			// Logged right after sending, before the result is known; for a VK slot the count is
			// always 1.
			_mainAnalyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason,
				sendPostMessageParams.UserIds.Length);
		}

		protected override void OnFBSendButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			_content.SetActive(false);
			_spinner.SetActive(true);

			var text = global::Language.LanguageController.GetText(LangElement.lifeFromFriends, global::Language.LangType.EN);
			var sendPostMessageParams = new InviteData(text, "https://apps.facebook.com/example_game");
			// Every selected friend gets the request, and the number logged below is that count.
			sendPostMessageParams.UserIds = _fbGroup.SelectedFriends.ToArray();
			_socialController.SendPostMessageWithAppRequest(sendPostMessageParams, PostMessageType.Lives);
			_mainAnalyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason,
				sendPostMessageParams.UserIds.Length);
		}

		private void OnSendMessageFinished(InviteData inviteData, PostMessageType messageType, bool isSuccess)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);

			// A Facebook failure or a VK success only restores the content.
			if (!isSuccess)
			{
				var socialNetworkType = _socialController.GetCurrentType();
				switch (socialNetworkType)
				{
					case SocialNetworkType.VK:
						// A failed VK send takes its users back out of CompletedFriends and
						// redraws the list.
						_vkGroup.CompletedFriends.RemoveAll(c => inviteData.UserIds.ToList().Contains(c));
						_vkGroup.UpdateScrollPane();
						break;
				}
			}
			else
			{
				var socialNetworkType = _socialController.GetCurrentType();
				switch (socialNetworkType)
				{
					case SocialNetworkType.Facebook:
						// After a Facebook success the sent users move from selected to invited,
						// and the whole Request window closes.
						var userIds = inviteData.UserIds.ToList();
						_fbGroup.SelectedFriends.RemoveAll(c => userIds.Contains(c));
						_fbGroup.InvitedFriends.AddRange(userIds);
						_fbGroup.UpdateScrollPane();
						_windowsController.CloseWindow(WindowType.Request, true, true);
						break;
				}
			}
		}
	}
}
