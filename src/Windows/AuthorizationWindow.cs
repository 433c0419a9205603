/*
 * Drives a social-network login dialog through four visual states: Auth, Loading, Success and
 * Fail. A button click or the auto-login option sets Loading and publishes a SocialLoginRequested
 * event. The social controller's OnLoginFinished event, subscribed in Initialize and removed in
 * OnClose, then moves the window to Success or Fail. Success closes the window after two seconds,
 * and Fail lets the user retry with the same network. On close, a first login that carried a
 * reward token opens a coin reward window before the caller's callback runs; otherwise the
 * callback runs at once.
 */
using Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using Social;
using Language;

namespace Windows
{
    public class AuthorizationWindow : BaseWindow
    {
        #region DataClass

        /// <summary>
        /// Links a State to the scene object shown for it; SwitchToState looks entries up by State,
        /// so each state that is shown needs an entry.
        /// </summary>
        [Serializable]
        public class StateData
        {
            public State State;
            public GameObject Group;
        }

        /// <summary>
        /// Per-network display data: localized names used in the Loading and Success texts, and the
        /// icon sprite shown in the Fail state.
        /// </summary>
        [Serializable]
        public class SocialData
        {
            [Serializable]
            public class NameData
            {
                public LangType Language;
                public string Name;
            }

            public SocialNetworkType SocialType;
            public List<NameData> NamesData;
            public string FailedIconSpriteName;
        }
        #endregion
        #region Enum

        public enum State
        {
            Auth,
            Loading,
            Success,
            Fail
        }
        #endregion

        #region Unity Inspector fields

        /// <summary>
        /// Shown in the Auth state only while the social controller reports no earlier login.
        /// </summary>
        public List<GameObject> AuthBonusItems = new List<GameObject>();
        public List<StateData> StatesData = new List<StateData>();
        public List<SocialData> SocialsData = new List<SocialData>();
        /// <summary>
        /// In the Auth state RuGroup is shown when the current language is RU and EnGroup
        /// otherwise, so exactly one of the two is active.
        /// </summary>
        public GameObject RuGroup;
        public GameObject EnGroup;
        public TextMeshController LoadingMessage;
        public TextMeshController SuccessMessage;
        public tk2dSprite FailedButtonSocialIcon;
        #endregion

        #region Zenject fields
        [Inject]
        private ISocialController _socialController;
        [Inject]
        private IAnalyticsController _analyticsController;
        #endregion
        #region Private fields
        /// <summary>
        /// Network of the login in progress; read by the Loading, Success and Fail states and
        /// reused by the retry button.
        /// </summary>
        private SocialNetworkType _currentSocialType;
        private AuthWindowParams _params;
        /// <summary>
        /// Set when a successful login response carries a reward token; OnClose then opens the coin
        /// reward window before the close callback runs.
        /// </summary>
        private bool _isFirstAuth;
        #endregion

        #region Unity Inspector methods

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

        #region Private methods

        /// <summary>
        /// Without internet, only the NoInternet window opens and the state stays unchanged.
        /// Otherwise the window switches to Loading before the request event goes out, so the
        /// loading text already names the chosen network.
        /// </summary>
        private void Login(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            PrepareToLogin(socialType);
            EventPublisher.Publish(new SocialLoginRequested(socialType));
        }

        /// <summary>
        /// Coroutine used for auto-login from Initialize: same checks as Login, but Loading is
        /// shown for one second before the request is published; StopAllCoroutines in OnClose
        /// cancels a request still waiting.
        /// </summary>
        private IEnumerator LoginWithDelay(SocialNetworkType socialType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                yield break;
            }
            PrepareToLogin(socialType);
            yield return new WaitForSeconds(1.0f);
            EventPublisher.Publish(new SocialLoginRequested(socialType));
        }

        /// <summary>
        /// Blocks closing by the user while a login is pending; the Success and Fail states unblock
        /// it.
        /// </summary>
        private void PrepareToLogin(SocialNetworkType socialType)
        {
            _isUserCanCloseWindow = false;
            _currentSocialType = socialType;
            SwitchToState(State.Loading);
        }

        #endregion

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            // Subscribed here and removed in OnClose, so only an open window reacts to login
            // results.
            _socialController.OnLoginFinished += OnSocialLoginFinished;
            // The cast yields null for any other parameter type, and the reads of _params below
            // need an AuthWindowParams.
            _params = @params as AuthWindowParams;
            SwitchToState(State.Auth);
            // Maps the call reason onto the analytics login reason; reasons not listed leave the
            // analytics value as it was.
            switch (_params.CallReason)
            {
                case AuthWindowCallReason.InviteFriendsFromMap:
                    _analyticsController.LoginCallReason = LoginCallReason.JoinFriendsFromMap;
                    break;
                case AuthWindowCallReason.PlayButton:
                    _analyticsController.LoginCallReason = LoginCallReason.PlayWithFriends;
                    break;
                case AuthWindowCallReason.WinGame:
                    _analyticsController.LoginCallReason = LoginCallReason.WinGame;
                    break;
                case AuthWindowCallReason.AppTask:
                    _analyticsController.LoginCallReason = LoginCallReason.AppTask;
                    break;
                case AuthWindowCallReason.LivesWindow:
                    _analyticsController.LoginCallReason = LoginCallReason.LivesWindow;
                    break;
            }
            _analyticsController.SendAuthWindowScreenViewEvent();
            // None means no auto-login; any other network is logged into after the one-second
            // delay.
            if (_params.AutoLogin != SocialNetworkType.None)
                StartCoroutine(LoginWithDelay(_params.AutoLogin));
        }

        public override void OnClose()
        {
            base.OnClose();
            _socialController.OnLoginFinished -= OnSocialLoginFinished;
            // For a first login the reward window gets InvokeOnCloseCallback as its own callback,
            // so the caller hears the outcome only after the 1000-coin reward window closes.
            if (_isFirstAuth)
            {
                _analyticsController.SendGetUserDataAppGiftEvent(_socialController.GetCurrentType());
                _windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(RewardType.Coins, 1000, InvokeOnCloseCallback));

            }
            else
            {
                InvokeOnCloseCallback();
            }
            // Cancels a pending delayed login or the two-second close timer.
            StopAllCoroutines();
        }

        public override void OnFocus()
        {
            base.OnFocus();
        }

        /// <summary>
        /// Passes true when the social controller's current type is not None, whichever state the
        /// window ended in.
        /// </summary>
        private void InvokeOnCloseCallback()
        {
            if (_params.OnCloseCallback != null)
                _params.OnCloseCallback(_socialController.GetCurrentType() != SocialNetworkType.None);
        }

        private void OnSocialLoginFinished(LoginResponse loginResponse)
        {
            // Only response code 10 leads to the Success state; every other code shows Fail.
            if (loginResponse.Code == 10)
            {
                SwitchToState(State.Success);
                if (loginResponse.RewardToken)
                {
                    _isFirstAuth = true;
                }
            }
            else
                SwitchToState(State.Fail);
        }

        /// <summary>
        /// Hides every state group, then shows the one for the new state and fills its texts; for
        /// Loading and Success the localized text is formatted with the current network's name in
        /// the current language.
        /// </summary>
        private void SwitchToState(State state)
        {
            StatesData.ForEach(c => c.Group.SetActive(false));
            var stateData = GetStateData(state);
            stateData.Group.SetActive(true);
            switch (state)
            {
                case State.Auth:
                    AuthBonusItems.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
                    var isLangRu = LanguageController.CurrentLanguage == LangType.RU;
                    RuGroup.SetActive(isLangRu);
                    EnGroup.SetActive(!isLangRu);
                    break;
                case State.Loading:
                    var socialName = GetNameForSocial(_currentSocialType);
                    var loadingMessage = String.Format(LanguageController.GetText(LangElement.AuthWindowConnectingTo), socialName);
                    LoadingMessage.SetText(loadingMessage);
                    break;
                case State.Success:
                    var successMessage = String.Format(LanguageController.GetText(LangElement.AuthWindowConnected), GetNameForSocial(_currentSocialType));
                    SuccessMessage.SetText(successMessage);
                    // Starts the two-second auto-close; the user may close earlier, since closing
                    // is unblocked on the next line.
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
        /// Returns null when no entry matches, so StatesData needs an entry for each state switched
        /// to.
        /// </summary>
        private StateData GetStateData(State state)
        {
            return StatesData.FirstOrDefault(c => c.State == state);
        }

        private void SuccessButtonClick()
        {
            CloseButtonClick();
        }

        /// <summary>
        /// Retries with the network of the failed attempt, going through the same internet check as
        /// a first click.
        /// </summary>
        private void FailedButtonClick()
        {
            Login(_currentSocialType);
        }

        private IEnumerator TimerToClose()
        {
            yield return new WaitForSeconds(2.0f);
            SuccessButtonClick();
        }

        /// <summary>
        /// Looks up the network's entry, then its name for the current language; both must be
        /// configured in SocialsData.
        /// </summary>
        private string GetNameForSocial(SocialNetworkType socialType)
        {
            var data = SocialsData.FirstOrDefault(c => c.SocialType == socialType).NamesData.FirstOrDefault(c => c.Language == LanguageController.CurrentLanguage);
            return data.Name;
        }

        private string GetSpriteNameForFailedIcon(SocialNetworkType socialType)
        {
            var data = SocialsData.FirstOrDefault(c => c.SocialType == socialType).FailedIconSpriteName;
            return data;
        }
    }
}
