/*
 * Runs the social-network login window as a small state machine (Auth, Loading, Success, Fail),
 * showing one inspector-configured group per state. A button press or the AutoLogin parameter
 * checks for internet, switches to Loading and asks the social controller to log in; the
 * controller's OnLoginFinished event then moves the window to Success or Fail. On success a
 * two-second timer closes the window, and OnClose reports to the caller whether any network is now
 * logged in. The event subscription made in Initialize is removed in OnClose.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Bonuses;
using Language;
using Social;
using UnityEngine;
using Zenject;
using Analytics.Main;
using Rewards;

namespace Windows.Authorization
{
	public class AuthWindow : BaseWindow
	{
		public GameObject RuGroup;
		public GameObject EnGroup;
		public List<GameObject> AuthBonusItems = new List<GameObject>();

		/// <summary>
		/// Must hold an entry for every State value, since SwitchToState activates the group it
		/// finds without checking.
		/// </summary>
		public List<StateData> StatesData = new List<StateData>();
		
		public TextMeshController LoadingMessage;
		public TextMeshController SuccessMessage;
		public tk2dSprite FailedButtonSocialIcon;

		/// <summary>
		/// Each network that can be logged into needs an entry here, with a name for every
		/// supported language, or the lookups below cannot find a value.
		/// </summary>
		public List<SocialData> SocialsData = new List<SocialData>();

		[Inject] private ISocialController _socialController;
		[Inject] private IMainAnalyticsController _mainAnalyticsController;
		[Inject] private IRewardsController _rewardsController;

		private SocialNetworkType _currentSocialType;
		private AuthWindowParams _params;
		/// <summary>
		/// Set only when a successful login carries a reward token; OnClose then sends the app-gift
		/// analytics event before the callback.
		/// </summary>
		private bool _isFirstAuth;

		#region Callbacks
		private void VkButtonClick()
		{
			Login(SocialNetworkType.VK);
		}

		private void FbButtonClick()
		{
			Login(SocialNetworkType.Facebook);
		}

		private void OkButtonClick()
		{
			Login(SocialNetworkType.OK);
		}
		#endregion
		
		private void Login(SocialNetworkType socialType)
		{
		    // With no network the login is not attempted at all and the window stays in its
		    // current state.
		    if (Application.internetReachability == NetworkReachability.NotReachable)
		    {
		        _windowsController.OpenWindow(WindowType.NoInternet, null);
		        return;
		    }
		    
            PrepareToLogin(socialType);
            _socialController.Login(socialType, null, false);
		}

		/// <summary>
		/// Same checks as Login, but it waits one second in the Loading state before the request.
		/// Initialize starts it for automatic logins.
		/// </summary>
		private IEnumerator LoginWithDelay(SocialNetworkType socialType)
		{
		    if (Application.internetReachability == NetworkReachability.NotReachable)
		    {
		        _windowsController.OpenWindow(WindowType.NoInternet, null);
		        yield break;
		    }

            PrepareToLogin(socialType);
			yield return new WaitForSeconds(1);
			_socialController.Login(socialType, null, false);
		}

		private void PrepareToLogin(SocialNetworkType socialType)
		{
			// Blocks the player from closing the window while the request is pending; Success and
			// Fail turn closing back on.
			_isUserCanCloseWindow = false;
			_currentSocialType = socialType;
			SwitchToState(State.Loading);
		}

		#region implemented abstract members of BaseWindow
		public override void Initialize (BaseWindowParams @params)
		{
            base.Initialize(@params);
			// OnClose removes this handler, so the two must stay paired or a closed window would
			// keep receiving login results.
			_socialController.OnLoginFinished += OnSocialLoginFinished;
			_params = @params as AuthWindowParams;

			SwitchToState(State.Auth);

			// Call reasons not listed here leave the analytics login reason as it was.
			switch (_params.CallReason)
			{
				case AuthWindowCallReason.InviteFriendsFromMap:
					_mainAnalyticsController.LoginCallReason = LoginCallReason.JoinFriendsFromMap;
					break;
				case AuthWindowCallReason.PlayButton:
					_mainAnalyticsController.LoginCallReason = LoginCallReason.PlayWithFriends;
					break;
				case AuthWindowCallReason.WinGame:
					_mainAnalyticsController.LoginCallReason = LoginCallReason.WinGame;
					break;
				case AuthWindowCallReason.AppTask:
					_mainAnalyticsController.LoginCallReason = LoginCallReason.AppTask;
					break;
				case AuthWindowCallReason.LivesWindow:
					_mainAnalyticsController.LoginCallReason = LoginCallReason.LivesWindow;
					break;
			}

			_mainAnalyticsController.SendAuthWindowScreenViewEvent();

			// None means no automatic login; any other network is logged into without a button
			// press.
			if (_params.AutoLogin != SocialNetworkType.None)
			{
				StartCoroutine(LoginWithDelay(_params.AutoLogin));
			}

			GetAnimator().Play("Default");
		}

		public override void OnClose ()
		{
			base.OnClose();
			_socialController.OnLoginFinished -= OnSocialLoginFinished;
			// Both branches invoke the close callback; a first-time rewarded login only adds the
			// gift analytics event before it.
			if (_isFirstAuth)
			{
				_mainAnalyticsController.SendGetUserDataAppGiftEvent(_socialController.GetCurrentType());
				InvokeOnCloseCallback();
			}
			else
			{
				InvokeOnCloseCallback();	
			}
			// Stops a pending TimerToClose or LoginWithDelay, so neither runs on a closed window.
			StopAllCoroutines();
		}

		protected override void CloseButtonClick ()
		{
			_windowsController.CloseWindow(WindowType, true);
		}

		private void InvokeOnCloseCallback()
		{
			if (_params.OnCloseCallback != null)
			{
				// Passes true when the social controller reports any network other than None,
				// whether or not the login happened in this window.
				_params.OnCloseCallback(_socialController.GetCurrentType() != SocialNetworkType.None);
			}
		}
		#endregion
		
		private void OnSocialLoginFinished (LoginResponse loginResponse)
		{
			// Code 10 is the only value treated as success; any other code shows the Fail state.
			if (loginResponse.Code == 10)
			{
				SwitchToState(State.Success);

				if (loginResponse.RewardToken)
				{
					_isFirstAuth = true;
				}
			}
			else
			{
				SwitchToState(State.Fail);
			}
		}

		private void SwitchToState(State state)
		{
			// Hides every state group first, so only the one for the new state stays visible.
			StatesData.ForEach(c => c.Group.SetActive(false));
			var data = GetStateData(state);
			data.Group.SetActive(true);

			switch (state)
			{
				case State.Auth:
					// The auth bonus items are shown only to users the social controller reports
					// as never having logged in.
					AuthBonusItems.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
					var isRu = LanguageController.CurrentLanguage == LangType.RU;
					RuGroup.SetActive(isRu);
					EnGroup.SetActive(!isRu);
					break;
				case State.Loading:
					var loadingText = string.Format(LanguageController.GetText(LangElement.AuthWindowConnectingTo), GetNameForSocial(_currentSocialType));
					LoadingMessage.SetText(loadingText);
					break;
				case State.Success:
					var successText = string.Format(LanguageController.GetText(LangElement.AuthWindowConnected), GetNameForSocial(_currentSocialType));
					SuccessMessage.SetText(successText);
					// The timer closes the window after two seconds unless the player presses the
					// success button first.
					StartCoroutine(TimerToClose());
					_isUserCanCloseWindow = true;
					break;
				case State.Fail:
					FailedButtonSocialIcon.SetSprite(GetSpriteNameForFailedIcon(_currentSocialType));
					_isUserCanCloseWindow = true;
					break;
			}
		}

		/// <summary>
		/// Returns null when no entry matches the state.
		/// </summary>
		private StateData GetStateData(State state)
		{
			return StatesData.FirstOrDefault(c => c.State == state);
		}

		private string GetNameForSocial(SocialNetworkType socialType)
		{
			var socialData = SocialsData.FirstOrDefault(c => c.SocialType == socialType);
			// Picks the display name for the current language; the network entry and a name for
			// that language must both exist.
			var name = socialData.NamesData.FirstOrDefault(c => c.Language == LanguageController.CurrentLanguage);
			return name.Name;
		}

		private string GetSpriteNameForFailedIcon(SocialNetworkType socialType)
		{
			var socialData = SocialsData.FirstOrDefault(c => c.SocialType == socialType);
			return socialData.FailedIconSpriteName;
		}

		private void SuccessButtonClick()
		{
			CloseButtonClick();
		}

		private void FailedButtonClick()
		{
			// Retries with the same network the failed attempt used, and passes through the same
			// internet check.
			Login(_currentSocialType);
		}

		private IEnumerator TimerToClose()
		{
			yield return new WaitForSeconds(2);
			SuccessButtonClick();
		}

		#region InnerTypes
		/// <summary>
		/// Each value must have a matching StateData entry for SwitchToState to work.
		/// </summary>
		public enum State
		{
			Auth,
			Loading,
			Success,
			Fail,
		}

		[System.Serializable]
		public class StateData
		{
			public State State;
			public GameObject Group;
		}

		[System.Serializable]
		public class SocialData
		{
			public SocialNetworkType SocialType;
			public List<NameData> NamesData;
			public string FailedIconSpriteName;

			[System.Serializable]
			public class NameData
			{
				public LangType Language;
				public string Name;
			}
		}
		#endregion
	}
}
