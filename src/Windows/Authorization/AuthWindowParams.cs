/*
 * Holds the AuthWindow's close callback (given true when a network is logged in), the call reason
 * used for analytics, and an optional network to log into automatically.
 */
using System;
using Social;

namespace Windows.Authorization
{
	public class AuthWindowParams : BaseWindowParams
	{
		public Action<bool> OnCloseCallback;
		public AuthWindowCallReason CallReason;
		public SocialNetworkType AutoLogin;

		public AuthWindowParams (Action<bool> onCloseCallback, AuthWindowCallReason callReason, SocialNetworkType autoLogin)
		{
			OnCloseCallback = onCloseCallback;
			CallReason = callReason;
			AutoLogin = autoLogin;
		}
	}
}
