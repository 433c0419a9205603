/*
 * Carries the authorization window's inputs: a close callback told whether a login exists, the
 * reason it was opened, and a network to log into automatically, or None.
 */
using System;
using Social;

namespace Windows
{
    public class AuthWindowParams : BaseWindowParams
    {
        public Action<bool> OnCloseCallback;
        public AuthWindowCallReason CallReason;
        public SocialNetworkType AutoLogin;

        public AuthWindowParams(Action<bool> onCloseCallback, AuthWindowCallReason callReason, SocialNetworkType autoLogin)
        {
            OnCloseCallback = onCloseCallback;
            CallReason = callReason;
            AutoLogin = autoLogin;
        }
    }
}
