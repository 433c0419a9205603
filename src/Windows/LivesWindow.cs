/*
 * Offers two ways to refill lives: buying them for 400 coins, or asking friends through the
 * request window after logging in to a social network. The free lives section is hidden for the OK
 * network. UpdateWindow runs again after the authorization window closes, since the network may
 * have changed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Zenject;
using Social;
using Language;

namespace Windows
{
	public class LivesWindow : BaseWindow
	{
		[Inject]
		private ISocialController _socialController;
		[Inject]
		private IAnalyticsController _analyticsController;
		
		public GameObject FreeLivesAvailableGroup;
		public GameObject FreeLivesUnavailableGroup;
		public List<TextMeshController> Prices = new List<TextMeshController>();

		private LivesWindowParams _params;
		
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as LivesWindowParams;
			
			UpdateWindow();
			
			_analyticsController.SendViewAttemptStoreEvent(_params.CallReason);
		}
		
		public override void OnClose()
		{
			base.OnClose();
		}
		
		private void UpdateWindow()
		{
			// Only the OK network hides the free lives group; every other type, including Not,
			// shows it.
			var isFreeLivesAvailable = _socialController.GetCurrentType() != SocialNetworkType.OK;
			FreeLivesAvailableGroup.SetActive( isFreeLivesAvailable );
			FreeLivesUnavailableGroup.SetActive( !isFreeLivesAvailable );
			
			// Every price label shows the same fixed 400 coins that BuyButtonClick checks.
			Prices.ForEach( c => c.SetText( string.Format( LanguageController.GetText( LangElement.LivesWindowFor ),
				400 ) ) );
		}
		
		private void BuyButtonClick()
		{
			// With 450 coins the lives are restored and the reward window shows how many; with 300
			// the bank opens on its lives item instead.
			var price = 400;
			var userCoins = UserDataHolder.GetCoins();
			
			if ( userCoins >= price )		
			{
				// Reports 5 minus the current lives, read before RestoreLives changes them.
				_analyticsController.SendRestoreAttemptsEvent(_params.CallReason, 5 - UserDataHolder.GetLives());
				var result = UserDataHolder.RestoreLives();
				_windowsController.CloseWindow( WindowType.Lives, false );
				_windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(RewardType.Lives, result.Count));
			}
			else
			{
				_windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(TransactionItem.Lives, TransactionCallReason.Lives));
			}
		}

		private void AskButtonClick()
		{
			//проверяем интернет
			if ( Application.internetReachability == NetworkReachability.NotReachable )
			{
				_windowsController.OpenWindow( WindowType.NoInternet );
				return;
			}
			
			//если соцсеть не залогинена открываем окно соцсети
			if ( _socialController.GetCurrentType() == SocialNetworkType.Not )
			{
				_windowsController.OpenWindow(WindowType.Authorization, 
					new AuthWindowParams(OnAuthWindowClosed, AuthWindowCallReason.LivesWindow, UserDataHolder.GetLastSocialType()));
				return;
			}
			
			//если все ок выводим окно для выбора друзей
			_windowsController.OpenWindow(WindowType.Request, new RequestWindowLivesParams(RequestWindowType.Lives, null, _params.CallReason));
		}

		
		/// <summary>
		/// Refreshes whatever the login result, because the current network type drives the free
		/// lives section.
		/// </summary>
		private void OnAuthWindowClosed(bool result)
		{
			UpdateWindow();
		}
	}
	
	public class LivesWindowParams : BaseWindowParams
	{
		public LivesWindowCallReason CallReason;
		
		public LivesWindowParams(LivesWindowCallReason callReason)
		{
			CallReason = callReason;
		}
	}
}
