/*
 * Drives a social-network login window through four states: Auth, Loading, Success and Fail, each
 * a StatesData group with only the current one active. Initialize subscribes to the controller's
 * login result, maps the call reason to an analytics login reason, logs a screen view and, if
 * AutoLogin names a network, starts a login after a one-second delay. A login checks reachability,
 * blocks closing and shows Loading. The result then switches to Success, which closes the window
 * after two seconds, or to Fail, whose button retries the same network. On close the subscription
 * is removed, a first-time rewarded login sends an extra analytics event, and the callback learns
 * whether any network is logged in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics_Legacy.Main;
using Languages;
using Localizations;
using Rewards_Legacy;
using Social_Legacy;
using SocialNetworks;
using SocialNetworks.Adapters.SocialUtils;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.Authorization
{
  public class AuthWindow : BaseWindow
  {
    /// <summary>
    /// RuGroup and EnGroup are toggled in the Auth state, with RuGroup shown only when the current
    /// language is Russian.
    /// </summary>
    public GameObject RuGroup;
    public GameObject EnGroup;
    public TextMeshController LoadingMessage;
    public TextMeshController SuccessMessage;
    public tk2dSprite FailedButtonSocialIcon;

    [Inject] private ISocialController _socialController;
    [Inject] private IMainAnalyticsController _mainAnalyticsController;
    [Inject] private IRewardsController _rewardsController;
    
    private SocialNetworkId _currentSocialNetworkId;
    private AuthWindowParams _params;
    /// <summary>
    /// Set by a successful login whose response carries a reward token; OnClose then sends the
    /// user-data gift event.
    /// </summary>
    private bool _isFirstAuth;

    [Serializable]
    public class StateData
    {
      public State State;
      public GameObject Group;
    }

    /// <summary>
    /// Shown in the Auth state only while the user has never logged in before.
    /// </summary>
    public List<GameObject> AuthBonusItems = new List<GameObject>();
    
    public List<StateData> StatesData = new List<StateData>();
    
    public enum State
    {
      Auth,
      Loading,
      Success,
      Fail
    }

    [Serializable]
    public class SocialData
    {
      public SocialNetworks.SocialNetworkId SocialNetworkId;
      /// <summary>
      /// Sprite set on the Fail-state button for this network.
      /// </summary>
      public string FailedIconSpriteName;
      /// <summary>
      /// Per-language display names for the Loading and Success messages; GetNameForSocial needs an
      /// entry for the current language.
      /// </summary>
      public List<NameData> NamesData;

      [Serializable]
      public class NameData
      {
        public LanguageId Language;
        public string Name;
      }
    }

    public List<SocialData> SocialsData = new List<SocialData>();

    private void VkButtonClick() => Login(SocialNetworkId.Vk);
    private void FbButtonClick() => Login(SocialNetworkId.Fb);
    private void OkButtonClick() => Login(SocialNetworkId.Ok);

    private void Login(SocialNetworkId socialNetworkId)
    {
      // With no connection the NoInternet window opens and the current state is left unchanged.
      if (Application.internetReachability == NetworkReachability.NotReachable)
      {
        WindowsManager.OpenWindow(WindowType.NoInternet, null);
        return;
      }

      PrepareToLogin(socialNetworkId);
      
      _socialController.Login(socialNetworkId, null, false);
    }

    /// <summary>
    /// Same flow as Login, but waits one second after showing Loading before calling the
    /// controller; only Initialize starts it, for AutoLogin.
    /// </summary>
    private IEnumerator LoginWithDelay(SocialNetworkId socialNetworkId)
    {
      if (Application.internetReachability == NetworkReachability.NotReachable)
      {
        WindowsManager.OpenWindow(WindowType.NoInternet, null);
        yield break;
      }

      PrepareToLogin(socialNetworkId);

      yield return new WaitForSeconds(1f);
      _socialController.Login(socialNetworkId, null, false);
    }

    private void PrepareToLogin(SocialNetworkId socialNetworkId)
    {
      // Closing stays blocked until SwitchToState reaches Success or Fail, which set this back to
      // true.
      _isUserCanCloseWindow = false;
      _currentSocialNetworkId = socialNetworkId;
      SwitchToState(State.Loading);
    }
    
    public override void Initialize(BaseWindowParams @params)
    {
      base.Initialize(@params);

      // Removed again in OnClose, so this window reacts to login results only while it is open.
      _socialController.OnLoginFinished += OnSocialLoginFinished;

      _params = @params as AuthWindowParams;
      
      SwitchToState(State.Auth);

      // Call reasons not listed here leave the analytics LoginCallReason unchanged.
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

      if (_params.AutoLogin != SocialNetworkId.None)
      {
        StartCoroutine(LoginWithDelay(_params.AutoLogin));
      }
      
      GetAnimator().Play("Default");
    }

    public override void OnClose()
    {
      base.OnClose();
      _socialController.OnLoginFinished -= OnSocialLoginFinished;
      
      // Both branches run the callback; a first rewarded login adds the gift analytics event
      // before it.
      if (_isFirstAuth)
      {
        _mainAnalyticsController.SendGetUserDataAppGiftEvent(_socialController.GetCurrentType());
        InvokeOnCloseCallback();
      }
      else
      {
        InvokeOnCloseCallback();
      }
      
      // Cancels a pending delayed auto-login or the two-second close timer, so neither fires after
      // closing.
      StopAllCoroutines();
    }

    protected override void CloseButtonClick()
    {
      WindowsManager.CloseWindow(WindowType, true, false);
    }

    private void InvokeOnCloseCallback()
    {
      // Reports whether any network is logged in now, whatever this window's own attempt did.
      _params.OnCloseCallback?.Invoke(_socialController.GetCurrentType() != SocialNetworkId.None);
    }

    private void OnSocialLoginFinished(LoginResponse loginResponse)
    {
      // Only code 10 counts as success here; every other code shows the Fail state.
      if (loginResponse.Code == 10)
      {
        SwitchToState(State.Success);
        if (loginResponse.RewardToken)
          _isFirstAuth = true;
      }
      else
      {
        SwitchToState(State.Fail);
      }
    }

    private void SwitchToState(State state)
    {
      // Hides every state group and then shows the requested one; GetStateData returns null if
      // StatesData lacks that state.
      StatesData.ForEach(c => c.Group.SetActive(false));

      var stateData = GetStateData(state);
      stateData.Group.SetActive(true);

      switch (state)
      {
        case State.Auth:
          AuthBonusItems.ForEach(c => c.SetActive(_socialController.NeverLoginedBefore()));
          bool isCurrentLanguaueIsRu = Localization.CurrentLanguage == LanguageId.Ru;
          RuGroup.SetActive(isCurrentLanguaueIsRu);
          EnGroup.SetActive(!isCurrentLanguaueIsRu);
          break;
        case State.Loading:
          string loadingMessageText = string.Format(Localization.GetText(LocalizationStringId.AuthWindowConnectingTo),
            GetNameForSocial(_currentSocialNetworkId));
          LoadingMessage.SetText(loadingMessageText);
          break;
        case State.Success:
          string successMessageText = string.Format(Localization.GetText(LocalizationStringId.AuthWindowConnected),
            GetNameForSocial(_currentSocialNetworkId));
          SuccessMessage.SetText(successMessageText);
          // Starts the two-second timer that closes the window, while closing by hand becomes
          // allowed again.
          StartCoroutine(TimerToClose());
          _isUserCanCloseWindow = true;
          break;
        case State.Fail:
          FailedButtonSocialIcon.SetSprite(GetSpriteNameForFailedIcon(_currentSocialNetworkId));
          _isUserCanCloseWindow = true;
          break;
      }
    }

    private StateData GetStateData(State state)
    {
      return StatesData.FirstOrDefault(c => c.State == state);
    }

    private string GetNameForSocial(SocialNetworkId socialNetworkId)
    {
      // Both lookups use FirstOrDefault and the results are dereferenced, so SocialsData must
      // contain the network and a name for the current language.
      return SocialsData.FirstOrDefault(c => c.SocialNetworkId == socialNetworkId)
        .NamesData.FirstOrDefault(c => c.Language == Localization.CurrentLanguage).Name;
    }

    private string GetSpriteNameForFailedIcon(SocialNetworkId socialNetworkId)
    {
      return SocialsData.FirstOrDefault(c => c.SocialNetworkId == socialNetworkId)
        .FailedIconSpriteName;
    }

    private void SuccessButtonClick()
    {
      CloseButtonClick();
    }

    private void FailedButtonClick()
    {
      // Retries the same network through the immediate Login path, including the reachability
      // check.
      Login(_currentSocialNetworkId);
    }
    
    private IEnumerator TimerToClose()
    {
      yield return new WaitForSeconds(2);
      SuccessButtonClick();
    }
  }
}
