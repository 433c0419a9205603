/*
 * Lets the player gift lives to VK friends one at a time. Tapping a friend sends a single app
 * request and covers the content with a spinner; a successful reply adds that friend to the
 * completed list and redraws it. The wall messages for all completed friends go out in one batch
 * from OnDestroy, and only when online with at least one friend completed.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using PopupWindows;
using Social;
using Language;

namespace Windows
{
	public class VKFriendsGroupForLivesGift : VKFriendsGroup
	{
		[Inject]
		private readonly IPopupWindowsController _popupWindowsController;
		
		[Inject]
		private readonly IWindowsController _windowsController;

		[SerializeField] 
		private GameObject _content;
		
		[SerializeField] 
		private GameObject _spinner;
		
		public void Initialize(FriendsType friendsType)
		{
			_friendsType = friendsType;
			
			_inputField.onValueChanged.AddListener((a) => OnInputValueChange());
			
			InitializeScrollPane();
			
			_socialController.OnAppRequestFinished += OnAppRequestFinished;
		}

		private void OnDestroy()
		{
			SendLives();
			_socialController.OnAppRequestFinished -= OnAppRequestFinished;
		}

		private void SendLives()
		{
			if (_completedFriends.Count == 0 || Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}
			
			_socialController.SendPostMessageWithoutAppRequest( _completedFriends, PostMessageType.LivesGift );
			// The gift time is recorded only when a batch is actually sent.
			_popupWindowsController.SetLivesGiftWindowLastTime();
		}

		private void SendAppRequest(List<string> uids)
		{
			var message = LanguageController.GetText( LangElement.giftLifeFriends, LangType.RU );
			var data = new InviteData(message, "https://game.example/vk");
			
			data.UserIds = uids.ToArray();
			
			_socialController.SendAppRequest(data);
		}

		private void OnAppRequestFinished(bool isSuccess, InviteData data)
		{
			_content.SetActive( true );
			_spinner.SetActive( false );

			if ( isSuccess )
			{
				// Each request carries one uid, so the first id is the friend just gifted.
				_completedFriends.Add( data.UserIds[0] );
				UpdateScrollPane();
			}
		}

		protected override void OnSlotClicked(string uid)
		{
			if ( Application.internetReachability == NetworkReachability.NotReachable )
			{
				_windowsController.OpenWindow( WindowType.NoInternet );
				return;
			}
			
			_content.SetActive( false );
			_spinner.SetActive( true );
			var friends = new List<string>();
			friends.Add( uid );
			SendAppRequest( friends );
		}
	}
}
