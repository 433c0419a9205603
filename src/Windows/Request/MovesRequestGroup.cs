/*
 * Asks friends on VK or Facebook for moves through app requests. A VK slot click sends one user a
 * Russian text; the Facebook send button sends all selected friends an English text. Both hide the
 * content behind a spinner. OnAppRequestFinished is subscribed in Initialize and removed in
 * OnDestroy. It restores the content, updates the friend lists and, on any success, calls
 * OnFriendsInvited from the params.
 */
using System.Collections.Generic;
using System.Linq;
using Social;
using UnityEngine;

namespace Windows.Request
{
	public class MovesRequestGroup : RequestGroup
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private GameObject _spinner;
		private MovesRequestGroupParams _params;

		public override void Initialize(BaseRequestGroupParams @params)
		{
			_params = @params as MovesRequestGroupParams;
			UpdateGroups();
			_socialController.OnAppRequestFinished += OnAppRequestFinished;
		}

		private void OnDestroy()
		{
			_socialController.OnAppRequestFinished -= OnAppRequestFinished;
		}

		protected override void OnVKSlotClick(string uid)
		{
			// Offline, only the NoInternet window opens and no request is sent.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			_content.SetActive(false);
			_spinner.SetActive(true);
			var text = global::Language.LanguageController.GetText(LangElement.RequestWindowMovesRequestMessage,
				global::Language.LangType.RU);
			var inviteData = new InviteData(text, "https://vk.com/example_game_group");
			// Wraps the single uid into the array that the request expects.
			inviteData.UserIds = new List<string> {uid}.ToArray();
			_socialController.SendAppRequest(inviteData);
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

			var text = global::Language.LanguageController.GetText(LangElement.RequestWindowMovesRequestMessage,
				global::Language.LangType.EN);
			var inviteData = new InviteData(text, "https://apps.facebook.com/example_game");
			// Every currently selected friend gets the same request.
			inviteData.UserIds = _fbGroup.SelectedFriends.ToArray();
			_socialController.SendAppRequest(inviteData);
		}

		private void OnAppRequestFinished(bool isSuccess, InviteData inviteData)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);

			// A VK failure takes the users back out of CompletedFriends; a Facebook failure only
			// restores the content.
			if (!isSuccess)
			{
				var socialNetworkType = _socialController.GetCurrentType();
				switch (socialNetworkType)
				{
					case SocialNetworkType.VK:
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
					// After a Facebook success the users move from selected to invited, and the
					// Request window closes before the callback below runs.
					case SocialNetworkType.Facebook:
						var userIds = inviteData.UserIds.ToList();
						_fbGroup.SelectedFriends.RemoveAll(c => userIds.Contains(c));
						_fbGroup.InvitedFriends.AddRange(userIds);
						_fbGroup.UpdateScrollPane();
						_windowsController.CloseWindow(WindowType.Request, true, true);
						break;
				}

				// Runs on success for every network, VK included, after the switch above.
				_params.OnFriendsInvited();
			}
		}
	}
}
