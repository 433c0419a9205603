/*
 * Runs the social login window through four states: Auth, where a network is chosen, then Loading,
 * Success and Fail. A button click, or a delayed coroutine when the params name an AutoLogin
 * network, calls PrepareToLogin, which blocks closing, remembers the network and shows Loading.
 * The window then asks the social controller to log in. The controller's OnLoginFinished event,
 * subscribed in Initialize and removed in OnClose, moves the window to Success or Fail, and
 * Success closes itself after two seconds. On close the caller's callback learns whether any
 * network is now logged in, and a first rewarded login also sends an analytics event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Social;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Authorization
{
    public class AuthWindow : BaseWindow
    {
        [Inject]
        ISocialController _socialController;

        [Inject]
        IMainAnalyticsController _mainAnalyticsController;

        [Inject]
        IRewardsController _rewardsController;

        public GameObject RuGroup;
        public GameObject EnGroup;
        public TextMeshController LoadingMessage;
        public TextMeshController SuccessMessage;
        public tk2dSprite FailedButtonSocialIcon;

        public List<GameObject> AuthBonusItems = new List<GameObject>();

        /// <summary>
        /// Network of the latest login attempt; the Loading, Success and Fail states read it for
        /// their text and icon, and the retry button reuses it.
        /// </summary>
        private SocialNetworkType _currentSocialType;
        private AuthWindowParams _params;
        /// <summary>
        /// Pairs of state and group object set in the inspector; SwitchToState hides every group
        /// and shows the first entry matching the state.
        /// </summary>
        public List<StateData> StatesData = new List<StateData>();
        public List<SocialData> SocialsData = new List<SocialData>();
        /// <summary>
        /// Set only when a successful login response carries RewardToken, which makes OnClose send
        /// the app-gift analytics event.
        /// </summary>
        private bool _isFirstAuth;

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

        private void Login(SocialNetworkType socialType)
        {
            // With no network the login is not attempted and the no-internet window opens, so the
            // state does not change.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }

            PrepareToLogin(socialType);
            _socialController.Login(socialType);
        }

        /// <summary>
        /// Coroutine used for AutoLogin: it shows Loading at once and sends the real login request
        /// after one second; StopAllCoroutines in OnClose drops the request if the window closes
        /// first.
        /// </summary>
        private IEnumerator LoginWithDelay(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                yield break;
            }

            PrepareToLogin(socialType);

            yield return new WaitForSeconds(1f);
            
            _socialController.Login(socialType);
        }

        private void PrepareToLogin(SocialNetworkType socialType)
        {
            // Closing stays blocked until the Success or Fail state sets this flag back to true.
            _isUserCanCloseWindow = false;
            _currentSocialType = socialType;
            SwitchToState(State.Loading);
        }

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            // Login results reach the window only between this subscription and its removal in
            // OnClose.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            _params = @params as AuthWindowParams;
            SwitchToState(State.Auth);

            // Maps the window's call reason onto the analytics login reason; a reason with no case
            // leaves the analytics value unchanged.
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
            
            // None means no automatic login; any other network starts the delayed login coroutine.
            if (_params.AutoLogin != SocialNetworkType.None)
            {
                StartCoroutine(LoginWithDelay(_params.AutoLogin));
            }

            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();

            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            
            // Both branches run the callback, and only a rewarded first login adds the app-gift
            // event, which is sent before the callback with the current network.
            if (_isFirstAuth)
            {
                _mainAnalyticsController.SendGetUserDataAppGiftEvent(_socialController.GetCurrentType());
                InvokeOnCloseCallback();
            }
            else
            {
                InvokeOnCloseCallback();
            }

            // Stops TimerToClose and any pending LoginWithDelay so that neither acts after the
            // close.
            StopAllCoroutines();
        }

        protected override void CloseButtonClick()
        {
            _windowsController.CloseWindow(WindowType);
        }

        private void InvokeOnCloseCallback()
        {
            if (_params.OnCloseCallback != null)
            {
                // The callback gets true when the controller's current network is anything but
                // None, whichever attempt ran in this window.
                _params.OnCloseCallback(_socialController.GetCurrentType() != SocialNetworkType.None);
            }
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Only response code 10 counts as success; every other code shows the Fail state with
            // its retry button.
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
            // Hides every group first, so only the group of the chosen state remains visible.
            StatesData.ForEach(c => c.Group.SetActive(false));
            var currentStateData = GetStateData(state);
            currentStateData.Group.SetActive(true);

            switch (state)
            {
                case State.Auth:
                    // Bonus items show only while the controller reports no earlier login; every
                    // language other than RU uses the En group.
                    AuthBonusItems.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
                    var isRussian = LanguageController.CurrentLanguage == LangType.RU;
                    RuGroup.SetActive(isRussian);
                    EnGroup.SetActive(!isRussian);
                    break;
                case State.Loading:
                    // The localized template receives the network's name in the current language
                    // as its first argument.
                    var loadingMessage = string.Format(LanguageController.GetText(LangElement.AuthWindowConnectingTo), GetNameForSocial(_currentSocialType));
                    LoadingMessage.SetText(loadingMessage);
                    break;
                case State.Success:
                    var successMessage = string.Format(LanguageController.GetText(LangElement.AuthWindowConnected), GetNameForSocial(_currentSocialType));
                    SuccessMessage.SetText(successMessage);
                    // Success closes the window by itself after two seconds unless the user closes
                    // it earlier.
                    StartCoroutine(TimerToClose());
                    _isUserCanCloseWindow = true;
                    break;
                case State.Fail:
                    FailedButtonSocialIcon.SetSprite(GetSpriteNameForFailedIcon(_currentSocialType));
                    _isUserCanCloseWindow = true;
                    break;
            }
        }

        private StateData GetStateData(State state)
        {
            return StatesData.FirstOrDefault(c => c.State == state);
        }

        private string GetNameForSocial(SocialNetworkType socialType)
        {
            // Finds the network's entry, then its name for the current language, taking the first
            // match at each step.
            return SocialsData.FirstOrDefault(c => c.SocialType == socialType).NamesData.FirstOrDefault(c => c.Language == LanguageController.CurrentLanguage).Name;
        }

        private string GetSpriteNameForFailedIcon(SocialNetworkType socialType)
        {
            return SocialsData.FirstOrDefault(c => c.SocialType == socialType).FailedIconSpriteName;
        }

        private void SuccessButtonClick()
        {
            CloseButtonClick();
        }

        private void FailedButtonClick()
        {
            // Retry repeats the login for the network of the failed attempt, without the AutoLogin
            // delay.
            Login(_currentSocialType);
        }

        private IEnumerator TimerToClose()
        {
            yield return new WaitForSeconds(2f);
            SuccessButtonClick();
        }

        public enum State
        {
            Auth,
            Loading,
            Success,
            Fail
        }

        [Serializable]
        public class StateData
        {
            public State State;
            public GameObject Group;
        }
        
        [Serializable]
        public class SocialData
        {
            public SocialNetworkType SocialType;
            public List<NameData> NamesData;
            public string FailedIconSpriteName;
            
            [Serializable]
            public class NameData
            {
                public LangType Language;
                public string Name;
            }
        }
    }
}
