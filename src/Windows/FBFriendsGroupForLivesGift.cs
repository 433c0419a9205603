/*
 * Lets the player pick Facebook friends and send them a lives gift as one app request, with a
 * spinner covering the content while the send runs. Initialize must run first: it fills the list,
 * selects every friend, and subscribes to the controller's finish event, which OnDestroy removes.
 * The send button checks connectivity and selection, then SendLives hands the request to the
 * social controller. When the controller reports back, the content returns and the lives gift
 * window closes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using PopupWindows;
using Social;
using Language;

namespace Windows
{
	public class FBFriendsGroupForLivesGift : FBFriendsGroup
	{
		[Inject]
		private readonly IWindowsController _windowsController;
		[Inject]
		private readonly IPopupWindowsController _popupWindowsController;

		[SerializeField] 
		private GameObject _spinner;

		[SerializeField] 
		private GameObject _content;
		
		public void Initialize( FriendsType friendsType )
		{
			_content.SetActive( true );
			_spinner.SetActive( false );
			
			_friendsType = friendsType;
			UpdateScrollPane();

			// Every listed friend starts selected, so sending without touching the list gifts all
			// of them.
			_selectedFriends = GetFriends().Select( c => c.SocialProfile.Uid ).ToList();
			_inputField.onValueChanged.AddListener( ( a ) => OnInputValueChange() );
			
			_toggle.OnSwitched = OnToggleSwitched;
			
			_socialController.OnSendMessageWithAppRequestFinished += OnSendMessageFinished;
		}

		private void OnDestroy()
		{
			_socialController.OnSendMessageWithAppRequestFinished -= OnSendMessageFinished;
		}
		
		private void OnFbSendButtonClick()
		{
			if ( Application.internetReachability == NetworkReachability.NotReachable )
			{
				_windowsController.OpenWindow( WindowType.NoInternet );
				return;
			}
			
			// Content is hidden and the spinner shown until OnSendMessageFinished restores them.
			// With nothing selected there is nothing to send, so the content stays as it is.
			if ( _selectedFriends.Count == 0 )
			{
				return;
			}
			
			_content.SetActive( false );
			_spinner.SetActive( true );
			
			SendLives();
		}
		
		private void SendLives()
		{
			var isLifeSend = _selectedFriends.Count != 0;

			if ( !isLifeSend )
			{
				return;
			}
			
			// The gift text is always taken in English, whatever the current language.
			var message = LanguageController.GetText( LangElement.giftLifeFriends, LangType.EN);
			var data = new InviteData(message, "https://game.example/fb");
			data.UserIds = _selectedFriends.ToArray();
			
			_socialController.SendPostMessageWithAppRequest( data, PostMessageType.LivesGift );
			// Records the gift time as soon as the request is handed off, before its outcome is
			// known.
			_popupWindowsController.SetLivesGiftWindowLastTime();
		}

		private void OnSendMessageFinished(InviteData data, PostMessageType type, bool isSuccess)
		{
			// Runs on success and failure alike, so the window closes either way.
			_content.SetActive( true );
			_spinner.SetActive( false );
			_windowsController.CloseWindow( WindowType.LivesGift, true );
		}
	}
}
