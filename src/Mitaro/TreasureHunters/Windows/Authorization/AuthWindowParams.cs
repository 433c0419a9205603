/*
 * Carries what AuthWindow needs: the close callback told whether the user is logged in, the
 * analytics call reason, and a network for automatic login, or None.
 */
using System;
using Mitaro.TreasureHunters.Social;

namespace Mitaro.TreasureHunters.Windows.Authorization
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
