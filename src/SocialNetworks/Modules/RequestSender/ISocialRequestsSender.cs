/*
 * Sends one request built from invite data and reports a Response by callback.
 */
using System;
using SocialNetworks.Adapters.SocialUtils;

namespace SocialNetworks.Modules.RequestSender
{
	public interface ISocialRequestsSender
	{
		void SendRequest(InviteData inviteData, Action<Response> callback);
	}
}
