/*
 * Lets the player ask social friends for lives. Initialize shows the Facebook or VK friend list
 * and subscribes to the social controller's post-message completion event, which OnDestroy
 * removes. A VK slot click sends a request to that one friend, and the Facebook send button sends
 * to all selected friends. Both paths hide the content behind a spinner and log analytics. On
 * completion the content returns; a VK failure reverts the marked friends, and a Facebook success
 * moves the recipients from selected to invited and closes the request window.
 */
using System;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Mitaro.TreasureHunters.Windows.Friends;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Windows.Messages;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Windows.Progress;
using System.Linq;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Social.Interactions;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class LivesRequestGroup : RequestGroup
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private GameObject _spinner;

		private LivesRequestGroupParams _params;

		public LivesRequestGroup() : base()
		{

		}

		#region implemented abstract members of RequestGroup

		public override void Initialize(BaseRequestGroupParams @params)
		{
			_params = @params as LivesRequestGroupParams;

			UpdateGroups();

			// Must stay paired with the removal in OnDestroy so the controller stops calling into
			// this object once it is destroyed.
			_socialController.OnSendMessageWithAppRequestFinished += OnSendMessageFinished;
		}

		#endregion

		private void OnDestroy()
		{
			_socialController.OnSendMessageWithAppRequestFinished -= OnSendMessageFinished;
		}

		#region override 
		protected override void OnVKSlotClick(string uid)
		{
			// With no connection, nothing is sent and the spinner is never shown, so the content
			// stays usable.
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

			_content.SetActive(false);
			_spinner.SetActive(true);
			// VK requests use the Russian text; Facebook requests below use the English text.
			string inviteText = LanguageController.GetText(LangElement.lifeFromFriends, LangType.RU);
			InviteData inviteData = new InviteData(inviteText, "https://vk.com/treasure_hunters_game");
			inviteData.UserIds = new string [] {uid};

			_socialController.SendPostMessageWithAppRequest(inviteData, PostMessageType.Lives);

            _mainAnalyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason, inviteData.UserIds.Length);
        }

		protected override void OnFBSendButtonClick()
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

			_content.SetActive(false);
			_spinner.SetActive(true);

			string inviteText = LanguageController.GetText(LangElement.lifeFromFriends, LangType.EN);

			InviteData inviteData = new InviteData(inviteText, "https://apps.facebook.com/treasurehuntersgame");
			inviteData.UserIds = _fbGroup.SelectedFriends.ToArray();

			_socialController.SendPostMessageWithAppRequest(inviteData, PostMessageType.Lives);

            _mainAnalyticsController.SendRestoreAttemptsNotificationEvent(_params.CallReason, inviteData.UserIds.Length);
        }

		private void OnSendMessageFinished(InviteData inviteData, PostMessageType messageType, bool isSuccess)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);
			
			if(!isSuccess)
			{
				SocialNetworkType type = _socialController.GetCurrentType();
				switch (type)
				{
				case SocialNetworkType.VK:
					// Reverts the addition made in VKFriendsGroupForRequest.OnSlotClicked for the
					// recipients of the failed request.
					_vkGroup.CompletedFriends.RemoveAll(c => inviteData.UserIds.ToList().Contains(c));
					_vkGroup.UpdateScrollPane();
					break;
				default:
					break;
				}
			}
			else
			{
				SocialNetworkType type = _socialController.GetCurrentType();
				switch (type)
				{
				case SocialNetworkType.Facebook:
					List<string> userIds = inviteData.UserIds.ToList();
					// Example: if A, B and C are selected and the request went to A and B, then C
					// stays selected and A and B are added to InvitedFriends.
					_fbGroup.SelectedFriends.RemoveAll(c => userIds.Contains(c));
					_fbGroup.InvitedFriends.AddRange(userIds);

					_fbGroup.UpdateScrollPane();
					_windowsController.CloseWindow(WindowType.Request, true, true);
					break;
				default:
					break;
				}
			}
		}
		#endregion
	}
}
