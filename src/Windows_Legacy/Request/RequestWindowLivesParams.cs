/*
 * Request window arguments that add the lives call reason, which is passed on to the lives request
 * group.
 */
using System;
using Lives = Windows_Legacy.Lives;

namespace Windows_Legacy.Request
{
	public class RequestWindowLivesParams : RequestWindowParams
	{
		public Lives.LivesWindowCallReason CallReason;

		public RequestWindowLivesParams(RequestWindowType type, Action<bool> callback, Lives.LivesWindowCallReason callReason) : base(type, callback)
		{
			CallReason = callReason;
		}
	}
}
