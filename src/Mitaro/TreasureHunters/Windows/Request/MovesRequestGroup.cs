/*
 * Lets the player ask social friends for extra moves. It mirrors the lives group but uses the
 * social controller's app-request call and completion event, and it logs no analytics. Initialize
 * picks the friend list for the current network and subscribes to the completion event, which
 * OnDestroy removes. On completion the content returns. A VK failure reverts the clicked friend, a
 * Facebook success moves recipients to invited and closes the window, and any success is reported
 * to the caller through OnFriendsInvited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Resources;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.Friends;
using Mitaro.TreasureHunters.Windows.Level;
using Mitaro.TreasureHunters.Windows.OldLevelMap;
using Mitaro.TreasureHunters.Windows.Progress;
using UnityEngine;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Social.Interactions;

namespace Mitaro.TreasureHunters.Windows.Request
{
	public class MovesRequestGroup : RequestGroup
	{
		[SerializeField] private GameObject _content;
		[SerializeField] private GameObject _spinner;

		private MovesRequestGroupParams _params;

		public MovesRequestGroup() : base()
		{

		}

		#region implemented abstract members of RequestGroup

		public override void Initialize (Mitaro.TreasureHunters.Windows.Request.BaseRequestGroupParams @params)
		{
			_params = @params as MovesRequestGroupParams;

			UpdateGroups();

			_socialController.OnAppRequestFinished += OnAppRequestFinished;
		}

		#endregion

		private void OnDestroy()
		{
			_socialController.OnAppRequestFinished -= OnAppRequestFinished;
		}

		#region override 
		protected override void OnVKSlotClick (string uid)
		{
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

			// Content stays hidden behind the spinner until OnAppRequestFinished runs.
			_content.SetActive(false);
			_spinner.SetActive(true);

			string inviteText = LanguageController.GetText(LangElement.RequestWindowMovesRequestMessage, LangType.RU);
			InviteData inviteData = new InviteData(inviteText, "https://vk.com/treasure_hunters_game");
			// A single-element array, so each VK slot click asks exactly one friend.
			inviteData.UserIds = new List<string> {uid}.ToArray();
			_socialController.SendAppRequest(inviteData);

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
			

			string inviteText = LanguageController.GetText(LangElement.RequestWindowMovesRequestMessage, LangType.EN);
				
			InviteData inviteData = new InviteData(inviteText, "https://apps.facebook.com/treasurehuntersgame");
			// Sends to every currently selected friend; with none selected, the array is empty and
			// is still passed to SendAppRequest.
			inviteData.UserIds = _fbGroup.SelectedFriends.ToArray();
			_socialController.SendAppRequest(inviteData);
		}

		private void OnAppRequestFinished(bool isSuccess, InviteData inviteData)
		{
			_content.SetActive(true);
			_spinner.SetActive(false);
			if(!isSuccess)
			{
				SocialNetworkType type = _socialController.GetCurrentType();
				switch (type)
				{
				case SocialNetworkType.VK:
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
					_fbGroup.SelectedFriends.RemoveAll(c => userIds.Contains(c));
					_fbGroup.InvitedFriends.AddRange(userIds);

					_fbGroup.UpdateScrollPane();
					_windowsController.CloseWindow(WindowType.Request, true, true);
					
					break;
				default:

					break;
				}
				// Runs for every successful send, whatever the network; RequestWindow uses it to
				// record that a moves request was sent.
				_params.OnFriendsInvited();
			}
		}
		#endregion
	}
}
