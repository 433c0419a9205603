/*
 * Common request window arguments: the type picks the group, and the callback receives whether
 * moves were requested.
 */
using System;

namespace Windows_Legacy.Request
{
	public abstract class RequestWindowParams : BaseWindowParams
	{
		public RequestWindowType Type;
		public Action<bool> Callback;

		public RequestWindowParams(RequestWindowType type, Action<bool> callback)
		{
			Type = type;
			Callback = callback;
		}
	}
}
