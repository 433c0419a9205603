/*
 * Caller options for the login dialog: the login origin passed to analytics and login calls,
 * whether to re-login to the last network on open, and an optional close callback.
 */
using System;
using SocialNetworks;

namespace Windows.Auth
{
    public class AuthWindowParams : IWindowParams
    {
        public readonly SocialLoginOrigin Origin;
        public readonly bool AutoLogin;
        public readonly Action OnClose;
        public AuthWindowParams(SocialLoginOrigin origin, bool autoLogin, Action onClose)
        {
            AutoLogin = autoLogin;
            OnClose = onClose;
            Origin = origin;
        }
    }
}
