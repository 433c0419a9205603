/*
 * Sends one invite and reports a Response through its callback.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks.Modules.InvitesSender
{
	public interface ISocialInvitesSender
	{
		void SendInvite(InviteData inviteData, Action<Response> callback);
	}
}
