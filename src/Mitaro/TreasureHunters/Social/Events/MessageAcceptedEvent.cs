/*
 * Describes an accepted message: its invite data, its post message type, whether it was a request,
 * and whether it succeeded.
 */
using System;

namespace Mitaro.TreasureHunters.Social.Events
{
	public class MessageAcceptedEvent
	{
		public InviteData InviteData;
		public PostMessageType Type;
		public bool IsRequest;
		public bool IsSuccess;

		/// <summary>
		/// Both bool arguments are positional, so swapping isRequest and isSuccess still compiles.
		/// </summary>
		public MessageAcceptedEvent(InviteData inviteData, PostMessageType type, bool isRequest, bool isSuccess)
		{
			InviteData = inviteData;
			Type = type;
			IsRequest = isRequest;
			IsSuccess = isSuccess;
		}
	}
}
