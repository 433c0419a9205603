/*
 * Logs into a chosen network for a given origin, and logs out. The logout callback is optional and
 * defaults to null.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks
{
	public interface ISocialLoginer
	{
		void Login(SocialNetworkId socialNetworkId, SocialLoginOrigin origin, Action<LoginResponse> callback);
		void Logout(Action callback = null);
	}
}
