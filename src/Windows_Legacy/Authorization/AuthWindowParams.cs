/*
 * Input for AuthWindow: a close callback told whether any network is logged in, the opening reason
 * for analytics, and an auto-login network, with None to skip it.
 */
using System;
using SocialNetworks;

namespace Windows_Legacy.Authorization
{
  public class AuthWindowParams : BaseWindowParams
  {
    public Action<bool> OnCloseCallback;
    public AuthWindowCallReason CallReason;
    public SocialNetworkId AutoLogin;

    public AuthWindowParams(Action<bool> onCloseCallback, AuthWindowCallReason callReason, SocialNetworkId autoLogin)
    {
      OnCloseCallback = onCloseCallback;
      CallReason = callReason;
      AutoLogin = autoLogin;
    }
  }
}
