/*
 * Opens the friend picker for gifting lives. It initializes its VK and Facebook groups as their
 * lives-gift versions with the current friends type, and runs the optional callback from its
 * params on close.
 */
using Game;
using Language;
using Rewards;
using UnityEngine;
using Windows.BoostInvite;
using Windows.Friends;

namespace Windows.LivesGift {
	public class LivesGiftWindow : BaseFriendsWindow {

		private LivesGiftWindowParams _params;		

		public override void Initialize(BaseWindowParams @params) {
			base.Initialize(@params);
			this._params = (@params as LivesGiftWindowParams);
		}

		public override void OnClose() {
			base.OnClose();
			if (this._params.Callback != null) {
				this._params.Callback();
			}
		}

		protected override void CloseButtonClick() {
			this._windowsController.CloseWindow(this.WindowType, true, true);
		}

		protected override void InitializeVKGroup() {
			base.InitializeVKGroup();
			(this._vkGroup as VKFriendsGroupForLivesGift).Initialize(this._friendsType);
		}

		protected override void InitializeFBGroup() {
			base.InitializeFBGroup();
			(this._fbGroup as FBFriendsGroupForLivesGift).Initialize(this._friendsType);
		}
	}
}
