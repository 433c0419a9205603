/*
 * Request window arguments for moves, adding nothing to the base.
 */
using System;

namespace Windows_Legacy.Request
{

	public class RequestWindowMovesParams : RequestWindowParams
	{
		public RequestWindowMovesParams(RequestWindowType type, Action<bool> callback) : base(type, callback)
		{
		}
	}
}
