/*
 * Sells lives and starts requests for free lives. Each price label shows 400 coins. Buying trades
 * 400 coins for 5 lives when the balance allows, otherwise it opens the bank with a 400-coin lives
 * transaction. Asking checks connectivity and login before opening the request window. The call
 * reason from the params feeds the analytics events and the request window.
 */
using System.Collections.Generic;
using Analytics;
using Analytics.Main;
using Coins;
using Game;
using Language;
using Lives;
using Payment;
using Rewards;
using Social;
using Sound;
using UnityEngine;
using Windows.Bank;
using Windows.Request;
using Zenject;
using Currency;

namespace Windows.Lives {
	public class LivesWindow : BaseWindow {

		public List<TextMeshController> Prices = new List<TextMeshController>();
		public GameObject FreeLivesAvailableGroup;
		public GameObject FreeLivesUnavailableGroup;
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;
		[Inject]
		private ILivesController _livesController;
		[Inject]
		private ICoinsController _coinsController;
		[Inject]
		private IRewardsController _rewardsController;

		private LivesWindowParams _params;

		public override void Initialize(BaseWindowParams @params) {
			base.Initialize(@params);
			_params = @params as LivesWindowParams;
			UpdateWindow();
			_mainAnalyticsController.SendViewAttemptStoreEvent(_params.CallReason);
		}

		public override void OnClose() {
			base.OnClose();
		}
	
		private void UpdateWindow() {
			// Free lives are offered unless the current network is OK; with no network bound this
			// is still true, so Ask leads to the auth window.
			bool isFriendsAccessible = _socialController.GetCurrentType() != SocialNetworkType.OK;
			FreeLivesAvailableGroup.SetActive(isFriendsAccessible);
			FreeLivesUnavailableGroup.SetActive(!isFriendsAccessible);
			Prices.ForEach(c => c.SetText(string.Format(LanguageController.GetText(LangElement.LivesWindowFor), 400)));
			GetAnimator().Play(isFriendsAccessible ? "FreeLivesAvailable" : "FreeLivesUnavailable");
		}

		private void BuyButtonClick() {
			if (_coinsController.GetCoinsCount() >= 400) {
				// Analytics gets how many lives are missing from 5, read before the increase: 2
				// lives reports 3.
				_mainAnalyticsController.SendRestoreAttemptsEvent(_params.CallReason, 5 - _livesController.GetLivesCount());
				_livesController.IncreaseLives(5);
				_coinsController.DecreaseCoinsCount(400);
				_windowsController.CloseWindow(WindowType.Lives, true, false);
				// The 5 lives are also queued as a reward after the window closes.
				_rewardsController.AddRewardToQueue(RewardType.Lives, 5);
			}
			else {
				// With too few coins the bank opens and this window stays open.
				_windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(new TransactionContext(TransactionReason.Lives, 400), null));
			}
		}

		private void AskButtonClick() {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}
			if (_socialController.GetCurrentType() == SocialNetworkType.None) {
				_windowsController.OpenWindow(WindowType.Auth, new Authorization.AuthWindowParams(OnAuthWindowClosed, Authorization.AuthWindowCallReason.LivesWindow, UserDataHolder.GetLastSocialType()));
				return;
			}

			_windowsController.OpenWindow(WindowType.Request, new RequestWindowLivesParams(RequestWindowType.Lives, null, _params.CallReason));
		}

		/// <summary>
		/// Redraws after auth whatever the result, since the bound network may now be OK.
		/// </summary>
		private void OnAuthWindowClosed(bool result) {
			UpdateWindow();
		}
	}
}
