/*
 * Accepts one post message, given its invite data, content id and message type, and reports a bool
 * through a callback.
 */
using SocialNetworks.Adapters.SocialUtils;

namespace PostMessages.Acceptor
{
	public interface IPostMessagesAcceptor
	{
		void AcceptPostMessage(InviteData data, PostMessageContentId contentId, PostMessageType postMessageType, System.Action<bool> callback);
	}
}
