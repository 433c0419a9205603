/*
 * Sends one post message content to a list of uid strings, then reports a bool by callback.
 */
using System.Collections.Generic;

namespace PostMessages.Sender
{
	public interface IPostMessagesSender
	{
		void SendPostMessage(List<string> uids, PostMessageContentId contentId, System.Action<bool> callback);
	}
}
