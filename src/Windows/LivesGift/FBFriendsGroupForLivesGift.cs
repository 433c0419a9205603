/*
 * Shows the Facebook friend picker for gifting lives. Initialize preselects every listed friend,
 * hooks the search field and toggle, and subscribes to the social controller's send result;
 * OnDestroy removes that subscription. Send swaps the content for a spinner, sends one app request
 * to all selected ids, and the send result closes the LivesGift window.
 */
using Facebook.Unity;
using Language;
using Rewards;
using SmartLocalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Windows.Friends;
using Game.Data;
using Zenject;
using PopupWindows;

namespace Windows.LivesGift {
	public class FBFriendsGroupForLivesGift : FBFriendsGroup {

		[Inject]
		private readonly IWindowsController _windowsController;
		[Inject]
		private readonly IPopupWindowsController _popupWindowsController;

		[SerializeField]
		private GameObject _spinner;
		[SerializeField]
		private GameObject _content;

		public void Initialize(FriendsType friendsType) {
			this._content.SetActive(true);
			this._spinner.SetActive(false);
			this._friendsType = friendsType;
			this.UpdateScrollPane();
			// Starts with every friend in the list selected.
			this._selectedFriends = (from c in this.GetFriends()
									 select c.SocialProfile.Uid).ToList<string>();
			this._inputField.onValueChanged.AddListener(delegate (string a) {
				this.OnInputValueChange();
			});
			this._toggle.OnSwitched = delegate (bool value) {
				this.OnToggleSwitched(value);
			};
			this._socialController.OnSendMessageWithAppRequestFinished += this.OnSendMessageFinished;
		}

		private void OnDestroy() {
			this._socialController.OnSendMessageWithAppRequestFinished -= this.OnSendMessageFinished;
		}

		private void OnFbSendButtonClick() {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				this._windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}
			this._content.SetActive(false);
			this._spinner.SetActive(true);
			this.SendLives();
		}

		private void SendLives() {
			// With nobody selected, the content comes back and nothing is sent.
			if (this._selectedFriends.Count == 0) {
				this._content.SetActive(true);
				this._spinner.SetActive(false);
				return;
			}
			string text = LanguageController.GetText(LangElement.giftLifeFriends, LangType.EN);
			Social.InviteData inviteData = new Social.InviteData(text, "https://apps.facebook.com/example-game");
			inviteData.UserIds = this._selectedFriends.ToArray();
			this._socialController.SendPostMessageWithAppRequest(inviteData, PostMessageType.LivesGift);
			// The gift time is recorded as soon as the request is sent, before any result.
			this._popupWindowsController.SetLivesGiftWindowLastTime();
		}

		/// <summary>
		/// The success flag is ignored; the window closes either way.
		/// </summary>
		private void OnSendMessageFinished(Social.InviteData data, PostMessageType type, bool isSuccess) {
			this._content.SetActive(true);
			this._spinner.SetActive(false);
			this._windowsController.CloseWindow(WindowType.LivesGift, true, true);
		}
	}
}
