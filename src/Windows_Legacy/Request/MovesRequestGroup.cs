/*
 * Sends move requests to friends as app requests through the current social network. A VK slot
 * click targets that friend, and the Facebook button targets all selected friends. A spinner is
 * shown until OnAppRequestFinished arrives. On success the params' OnFriendsInvited action runs,
 * which lets the request window report that moves were requested.
 */
using System.Linq;
using Languages;
using Localizations;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;

namespace Windows_Legacy.Request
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
			// Removed in OnDestroy. This finished event passes the success flag first, unlike the
			// lives message event.
			_socialController.OnAppRequestFinished += OnAppRequestFinished;
		}

		private void OnDestroy()
		{
			_socialController.OnAppRequestFinished -= OnAppRequestFinished;
		}

		protected override void OnVKSlotClick(string uid)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				WindowsManager.OpenWindow(WindowType.NoInternet);
				return;
			}
			
			_content.SetActive(false);
			_spinner.SetActive(true);
			
			var text = Localization.GetText(LocalizationStringId.RequestWindowMovesRequestMessage, LanguageId.Ru);
			var data = new InviteData(text, "https://community.example/game_page");

			// Only the clicked friend is targeted, and the VK list has already marked them
			// completed.
			data.UserIds = new[]{uid};;
			_socialController.SendAppRequest(data);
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
			
			var text = Localization.GetText(LocalizationStringId.RequestWindowMovesRequestMessage, LanguageId.En);
			var data = new InviteData(text, "https://apps.example/game_app");

			data.UserIds = _fbGroup.SelectedFriends.ToArray();
			_socialController.SendAppRequest(data);
		}

		private void OnAppRequestFinished(bool isSuccess, InviteData inviteData)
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
							// Undoes the completed mark set by the click so the friend can be
							// asked again.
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
							// A Facebook success moves the recipients from selected to invited,
							// refreshes the list and closes the request window.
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

				// Runs on any success, VK or Facebook, after the lists are updated.
				_params.OnFriendsInvited();
			}
		}
	}
}
