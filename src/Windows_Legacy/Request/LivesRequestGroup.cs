/*
 * Sends life requests to friends through the current social network and reacts to the result. A VK
 * slot click sends to that one friend, and the Facebook send button sends to all selected friends.
 * Both hide the content behind a spinner and log an analytics event with the number of recipients.
 * OnSendMessageFinished restores the content and updates the friend lists based on the outcome.
 */
using System.Linq;
using Analytics_Legacy.Main;
using Languages;
using Localizations;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.Request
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
			// Subscribed here and removed in OnDestroy, so results that arrive after the group is
			// destroyed are not handled.
			_socialController.OnSendMessageWithAppRequestFinished += OnSendMessageFinished;
		}

		private void OnDestroy()
		{
			_socialController.OnSendMessageWithAppRequestFinished -= OnSendMessageFinished;
		}

		protected override void OnVKSlotClick(string uid)
		{
			// Without a connection the no-internet window opens and nothing is sent, so the
			// spinner never appears.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				WindowsManager.OpenWindow(WindowType.NoInternet);
				return;
			}
			
			_content.SetActive(false);
			_spinner.SetActive(true);
			
			// The VK message is always in Russian and the Facebook one always in English, whatever
			// the current language.
			var text = Localization.GetText(LocalizationStringId.lifeFromFriends, LanguageId.Ru);
			var data = new InviteData(text, "https://community.example/game_page");

			data.UserIds = new[] {uid};
			_socialController.SendPostMessageWithAppRequest(data, PostMessages.PostMessageContentId.Lives);
			_mainAnalyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason, data.UserIds.Length);
		}

		protected override void OnFBSendButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				WindowsManager.OpenWindow(WindowType.NoInternet);
				return;
			}
			
			_content.SetActive(false);
			_spinner.SetActive(true);
			
			var text = Localization.GetText(LocalizationStringId.lifeFromFriends, LanguageId.En);
			var data = new InviteData(text, "https://apps.example/game_app");

			data.UserIds = _fbGroup.SelectedFriends.ToArray();
			_socialController.SendPostMessageWithAppRequest(data, PostMessages.PostMessageContentId.Lives);
			_mainAnalyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason, data.UserIds.Length);
		}

		private void OnSendMessageFinished(InviteData inviteData, PostMessages.PostMessageContentId messageContentId, bool isSuccess)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);

			if (!isSuccess)
			{
				var type = _socialController.GetCurrentType();
				switch (type)
				{
					case SocialNetworkId.Fb:
						{
							break;
						}
					case SocialNetworkId.Vk:
						{
							// The VK list marks a friend completed when they are clicked. Removing
							// them here lets them be clicked again after a failed send.
							_vkGroup.CompletedFriends.RemoveAll(c => inviteData.UserIds.ToList().Contains(c));
							_vkGroup.UpdateScrollPane();
							break;
						}
				}
			}
			else
			{
				var type = _socialController.GetCurrentType();
				switch (type)
				{
					case SocialNetworkId.Fb:
						{
							// On success the recipients move from selected to invited and the
							// request window closes. A VK success or a Facebook failure leaves the
							// lists unchanged.
							var userIds = inviteData.UserIds.ToList();
							_fbGroup.SelectedFriends.RemoveAll(c => userIds.Contains(c));
							_fbGroup.InvitedFriends.AddRange(userIds);
							_fbGroup.UpdateScrollPane();
							WindowsManager.CloseWindow(WindowType.Request, true);
							break;
						}
					case SocialNetworkId.Vk:
						{
							break;
						}
				}
			}
		}
	}
}
